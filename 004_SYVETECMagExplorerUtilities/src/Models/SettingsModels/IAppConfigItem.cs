/*
 * Contract for a configuration item that applies or reads one setting whose key is given as an
 * array of segments.
 */
namespace SYVETEC.MagExplorer.Utilities.Models.SettingsModels;

internal interface IAppConfigItem
{
    bool TryApplySetting(string[] key, string Value);
    bool TryGetSetting(string[] key, out string Value);
}
