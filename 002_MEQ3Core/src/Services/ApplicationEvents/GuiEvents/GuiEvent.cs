/*
 * Maps a GUI request to its event: a new-window request, or an open-file request with its paths. A
 * null request or any other case becomes a NullEvent. Abstract base for GUI events.
 */
using Google.Protobuf.Collections;
using MEQ3.Core.IPC.GUI;
using MEQ3.Core.Services.ApplicationEvents;
using System.Diagnostics.CodeAnalysis;

namespace MEQ3.Core.Services.ApplicationEvents.GuiEvents
{

	internal static class GuiEvent
	{
		internal static IApplicationEvent FromProto(GuiRequest? guiRequest, Stream responseStream)
		{
			// A missing OpenFile payload or path list yields an empty path list instead of null.
			return guiRequest?.GuiRequestCase switch
			{
				GuiRequest.GuiRequestOneofCase.NewWindow => new NewWindowEvent(responseStream),
				GuiRequest.GuiRequestOneofCase.OpenFile => new OpenFileEvent(responseStream, guiRequest.OpenFile?.FilePath ?? new RepeatedField<string>()),
				_ => new NullEvent()
			};
		}
	}

	/// <summary>
	/// Handles IPC Events from the Gui client
	/// </summary>
	public abstract class GuiEvent<T> : ApplicationEvent<T> where T : IApplicationResponse
	{
		protected GuiEvent(Stream responseStream) : base(responseStream)
		{
		}
	}
}
