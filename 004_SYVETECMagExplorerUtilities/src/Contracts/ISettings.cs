/*
 * Contract for a disposable settings holder that exposes the active user and the application and
 * device configuration, loads and saves them, and reads or writes single settings addressed by a
 * string key.
 */
using SYVETEC.MagExplorer.Utilities.Models.SettingsModels;

namespace SYVETEC.MagExplorer.Utilities.Contracts
{
    public interface ISettings : IAsyncDisposable
    {
        IActiveUser ActiveUser { get; }
        AppConfig AppConfig { get; }
        AppDeviceConfig AppDeviceConfig { get; }

        void Validate(SettingsValidationContext Context);

        Task LoadSettingsAsync();

        void SaveSettings();

        Task SaveSettingsAsync();
        Task SaveSettingsAsync(AppConfig config);
        Task SaveSettingsAsync(AppDeviceConfig config);
        bool TryApplySetting(string Key, string Value);
        bool TryGetSetting(string Key, out string Value);
    }
}
