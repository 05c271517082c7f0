namespace PluginManager.Utilities.TaskTracker;

/// <summary>
/// A parameter that could not be read from the drive and was left out.
/// </summary>
public readonly record struct ParameterReadFailed(string Message, Exception Cause) : IWarning;
