/*
 * Holds application-wide settings and exposes one of them, FuzzyFilter, through string keys. Set
 * applies a parsed bool, and get returns display text.
 */
using System.Text.Json.Serialization;
using SYVETEC.MagExplorer.Resources;

namespace SYVETEC.MagExplorer.Utilities.Models.SettingsModels;

public record AppConfig : IAppConfigItem {
  public LogConfig LogConfig { get; set; } = new();
  public bool FuzzyFilter { get; set; } = true;

  /// <summary>
  /// Only key[0] is examined. The value must parse as a bool ("true"/"false", case-insensitive),
  /// otherwise nothing changes and false is returned.
  /// </summary>
  public bool TryApplySetting(string[] key, string Value) {
    if (key.Length == 0) return false;
    if (nameof(FuzzyFilter).Equals(key[0], StringComparison.OrdinalIgnoreCase) &&
        bool.TryParse(Value, out bool result)) {
      this.FuzzyFilter = result;
      return true;
    }
    return false;
  }

  public bool TryGetSetting(string[] key, out string value) {
    value = string.Empty;
    if (key.Length == 0) return false;
    if (nameof(FuzzyFilter).Equals(key[0], StringComparison.OrdinalIgnoreCase)) {
      // Returns a resource string, not the bool's own text.
      value = FuzzyFilter ? 
              Resources.Resources.Shared.FuzzyFilteringEnabled : Resources.Resources.Shared.FuzzyFilteringDisabled;
      return true;
    }
    return false;
  }
}
