/*
 * Holds per-device settings, the license and recent-file history, and maps string keys onto them.
 * Only License can be set, while both can be read.
 */
namespace SYVETEC.MagExplorer.Utilities.Models.SettingsModels;
public record AppDeviceConfig : IAppConfigItem {
  public LicenseData.License License { get; set; } = new();
  public List<RecentFile> RecentHistory { get; set; } = new();

  public bool TryApplySetting(string[] key, string Value) {
    if (key.Length == 0) return false;
    // A value the License constructor rejects with ArgumentOutOfRangeException yields false and
    // keeps the old license. Other exceptions propagate.
    if (key[0].Equals(nameof(License), StringComparison.OrdinalIgnoreCase)) {
      try {
        this.License = new(Value);
        return true;
      }
      catch (ArgumentOutOfRangeException) {
        return false;
      }
    };
    return false;
  }

  public bool TryGetSetting(string[] key, out string value) {
    value = string.Empty;
    if (key.Length == 0) return false;
    if (key[0].Equals(nameof(RecentHistory), StringComparison.OrdinalIgnoreCase)) {
      // Paths are joined in list order, so two entries give "a.txt;b.txt". An empty history gives
      // an empty string and still returns true.
      value = string.Join(';', this.RecentHistory.Select(file => file.FilePath));
      return true;
    }
    if (key[0].Equals(nameof(License), StringComparison.OrdinalIgnoreCase)) {
      value = this.License.LicenseType.ToString();
      return true;
    }
    return false;
  }
}
