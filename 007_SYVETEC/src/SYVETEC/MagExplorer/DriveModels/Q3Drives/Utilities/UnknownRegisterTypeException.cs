using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Utilities;

/// <summary>
/// The Exception that represents a failure in identifying the Type of the Data Register to read from the Drive.
/// </summary>
public class UnknownRegisterTypeException : UnexpectedResponseException
{
	/// <summary>
	/// Creates a new <see cref="UnknownRegisterTypeException"/> instance.
	/// </summary>
	public UnknownRegisterTypeException() : base(Resources.Utilities.UnknownRegisterType)
	{ }

    /// <summary>
    /// Creates a new <see cref="UnknownRegisterTypeException"/> instance, with the given <paramref name="message"/> details about the Exception.
    /// </summary>
    /// <param name="message">A String with details that describes the current Exception.</param>
    public UnknownRegisterTypeException(string message) : base(message)
	{ }

    /// <summary>
    /// Creates a new <see cref="UnknownRegisterTypeException"/> instance, wrapping the given <paramref name="innerException"/> Exception,<br/>
    /// and with the given <paramref name="message"/> about the Exception.
    /// </summary>
    /// <param name="message">A String with details that describes the current Exception.</param>
    /// <param name="innerException">The inner Exception with more information.</param>
    public UnknownRegisterTypeException(string message, Exception innerException) : base(message, innerException)
	{ }
}
