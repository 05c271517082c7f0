/*
 * Declares the asynchronous handler signature used to register for events of type T.
 */
using MEQ3.Core.Contracts.Services;
using MEQ3.Core.IPC;
using MEQ3.Core.Services.ApplicationEvents;
using MEQ3.Core.Services.ApplicationEvents.GuiEvents;
using System.Collections.Concurrent;
using System.Threading.Channels;
using NLog;

namespace MEQ3.Core.Services
{

	public delegate Task ApplicationEventHandler<T>(T Event) where T : IApplicationEvent;
}
