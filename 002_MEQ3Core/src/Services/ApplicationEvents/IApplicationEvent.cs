namespace MEQ3.Core.Services.ApplicationEvents;

/// <summary>
/// An event that the event propagation service hands to the handlers registered for its type.
/// </summary>
public interface IApplicationEvent
{
}
