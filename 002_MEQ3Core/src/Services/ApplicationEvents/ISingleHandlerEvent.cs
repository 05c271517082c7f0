namespace MEQ3.Core.Services.ApplicationEvents;

/// <summary>
/// An event that only the handler registered last receives.
/// </summary>
public interface ISingleHandlerEvent
{
}
