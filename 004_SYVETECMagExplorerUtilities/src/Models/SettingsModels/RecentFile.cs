/*
 * An immutable value record pairing a path with its last access time.
 */
namespace SYVETEC.MagExplorer.Utilities.Models.SettingsModels;

public record RecentFile(string FilePath, DateTime LastAccessedTime);
