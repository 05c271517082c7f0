namespace SYVETEC.MagExplorer.Utilities.Contracts;

/// <summary>
/// What ISettings.Validate checks the settings against; it holds no data of its own yet.
/// </summary>
public sealed record SettingsValidationContext;
