using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;

namespace PluginManager.Utilities.TaskTracker;

/// <summary>
/// Exposes a thrown exception as a readonly struct.
/// </summary>
public readonly record struct FaultWarning : IWarning
{
    private readonly string _Message;
    private readonly Exception _Cause;

    /// <summary>
    /// Keeps the message separate from the exception, so the text shown need not be the exception's
    /// own message.
    /// </summary>
    internal FaultWarning(string message, Exception Cause)
    {
        this._Message = message;
        this._Cause = Cause;
    }

    /// <summary>
    /// Message of exception thrown.
    /// </summary>
    public string Message => this._Message;

    /// <summary>
    /// Actual exception object thrown.
    /// </summary>
    public Exception Cause => _Cause;
}
