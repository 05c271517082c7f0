/*
 * Event for a new-window GUI request, answered with an acknowledgement.
 */
namespace MEQ3.Core.Services.ApplicationEvents.GuiEvents
{
	public class NewWindowEvent : GuiEvent<Acknoweledge>
	{
		internal NewWindowEvent(Stream responseStream) : base(responseStream)
		{
		}
	}
}
