using PluginManager.Utilities.TaskTracker;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Utilities;

/// <summary>
/// A Warning that a Containing Menu for the selected Parameter could not be identified.
/// </summary>
/// <param name="Message">
/// A <see langword="string"/> message, or Title, describing the Parameter whose Menu could not be identified.
/// </param>
/// <param name="Cause">
/// An <see cref="Exception"/>, explaining the reason for this Warning.
/// </param>
public readonly record struct ParameterMenuNotFound(string Message, Exception? Cause = null) : IWarning;
