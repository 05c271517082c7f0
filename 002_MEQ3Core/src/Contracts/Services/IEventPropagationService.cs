/*
 * Contract that dispatches application events to handlers registered per event type. An event can
 * be passed in directly or built from an IPC request, with its replies written to the given
 * stream.
 */
using MEQ3.Core.IPC;
using MEQ3.Core.Services;
using MEQ3.Core.Services.ApplicationEvents;

namespace MEQ3.Core.Contracts.Services
{

	public interface IEventPropagationService
	{
		internal Task SendEvent(IApplicationEvent applicationEvent);

		internal Task SendEvent(IPCRequest request, Stream responseStream);

		void RegisterEvent<T>(ApplicationEventHandler<T> handler) where T : IApplicationEvent;

		void UnregisterEvent<T>(ApplicationEventHandler<T> handler) where T : IApplicationEvent;
	}
}
