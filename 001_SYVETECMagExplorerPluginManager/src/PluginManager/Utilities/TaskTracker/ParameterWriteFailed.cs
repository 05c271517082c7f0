namespace PluginManager.Utilities.TaskTracker;

/// <summary>
/// A parameter the drive did not take, with the reason, its id and the value that was tried.
/// </summary>
public readonly record struct ParameterWriteFailed(string Message, string Reason, string ParameterId, string ParameterAttemptedValue) : IWarning
{
    /// <summary>
    /// A refused write throws nothing, so there is no exception behind it.
    /// </summary>
    public Exception Cause => null;
}
