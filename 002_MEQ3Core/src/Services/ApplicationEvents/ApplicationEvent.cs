/*
 * Event objects built from incoming IPC requests, each holding the stream its replies go to.
 * ApplicationEventForProto chooses the concrete event by the request's case and falls back to a
 * NullEvent that only logs a warning. Replies are written as length-delimited protobuf messages on
 * a worker task, and ResponsesSent is raised after each write.
 */
using Google.Protobuf;
using MEQ3.Core.IPC;
using MEQ3.Core.Services.ApplicationEvents.GuiEvents;
using System.Diagnostics.CodeAnalysis;

namespace MEQ3.Core.Services.ApplicationEvents
{
	/// <summary>
	/// Internal Event for unknown Ipc Requests
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class NullEvent : IApplicationEvent
	{
		private readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

		internal NullEvent()
		{
			logger.Warn($"Unknown Event was triggered");
		}
	}

	public abstract class ApplicationEvent : IApplicationEvent
	{
		protected Stream ResponseStream { get; }
		internal long ResponsesSent = 0;
		protected ApplicationEvent(Stream responseStream)
		{
			ResponseStream = responseStream;
		}

		internal static IApplicationEvent ApplicationEventForProto(IPCRequest request, Stream responseStream)
		{
			switch (request.RequestCase)
			{
				case IPCRequest.RequestOneofCase.GuiRequest:
					return GuiEvent.FromProto(request.GuiRequest, responseStream);
				default:
					return new NullEvent();
			}
		}

		/// <summary>
		/// Writes an acknowledgement whatever the event's response type is.
		/// </summary>
		internal async Task SendDefaultResponse()
		{
			IApplicationResponse ack = new Acknoweledge();
			await Task.Run(() => ack.ConvertToProto().WriteDelimitedTo(ResponseStream));
			ResponsesSent += 1;
		}
	}

	/// <summary>
	/// Typed events accept only their response type T in SendResponse.
	/// </summary>
	public abstract class ApplicationEvent<T> : ApplicationEvent, ISingleHandlerEvent where T : IApplicationResponse
	{
		protected ApplicationEvent(Stream rStream) : base(rStream)
		{
		}

		public async Task SendResponse(T response)
		{
			IPCResponse proto = response.ConvertToProto();
			await Task.Run(() => proto.WriteDelimitedTo(ResponseStream));
			ResponsesSent += 1;
		}
	}

	public static class ApplicationEventExtensions
	{

		/// <summary>
		/// Shorthand for events whose response type is an acknowledgement.
		/// </summary>
		public static Task SendResponse(this ApplicationEvent<Acknoweledge> e)
		{
			return e.SendResponse(new Acknoweledge());
		}
	}
}
