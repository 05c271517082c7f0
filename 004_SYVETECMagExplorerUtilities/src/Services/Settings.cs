/*
 * Keeps the two configuration objects in memory, loads them from JSON files in the roaming and
 * local application folders, and saves them back there. The active user is kept in step with the
 * licence in the device configuration. Loading, Validate and TryApplySetting each pass that
 * licence on to the active user, but saving does not. An instance can only be made through
 * LoadAsync, so both files are read before it is used.
 */
using System.Text.Json;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Models;
using SYVETEC.MagExplorer.Utilities.Models.SettingsModels;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;

namespace SYVETEC.MagExplorer.Utilities.Services;

/// <summary>
/// The application settings: AppConfig in the roaming and AppDeviceConfig in the local
/// application folder, each as a JSON file. The active user follows the stored licence.
/// </summary>
public sealed class Settings : ISettings
{
    private const string AppConfigFileName = "AppConfig.json";
    private const string AppDeviceConfigFileName = "AppDeviceConfig.json";
    private static readonly JsonSerializerOptions JsonOptions = new() { WriteIndented = true };

    /// <summary>
    /// Starts as Users.Noone, so there are no permissions until a licence has been applied.
    /// </summary>
    private readonly ActiveUser activeUser = new(Users.Noone);

    public IActiveUser ActiveUser => activeUser;
    public AppConfig AppConfig { get; private set; } = new();
    public AppDeviceConfig AppDeviceConfig { get; private set; } = new();

    private Settings()
    {
    }

    /// <summary>
    /// Reads both files; a missing or unreadable file gives the defaults.
    /// </summary>
    public static async Task<Settings> LoadAsync()
    {
        Settings settings = new();
        await settings.LoadSettingsAsync();
        return settings;
    }

    public async Task LoadSettingsAsync()
    {
        AppConfig = await ReadAsync<AppConfig>(DefaultConfigurationInformation.RoamingFile(AppConfigFileName));
        AppDeviceConfig = await ReadAsync<AppDeviceConfig>(DefaultConfigurationInformation.LocalFile(AppDeviceConfigFileName));
        await activeUser.SetUserForLicenseAsync(AppDeviceConfig.License);
    }

    public void Validate(SettingsValidationContext Context) => activeUser.SetUserForLicense(AppDeviceConfig.License);

    public void SaveSettings()
    {
        File.WriteAllText(DefaultConfigurationInformation.RoamingFile(AppConfigFileName), JsonSerializer.Serialize(AppConfig, JsonOptions));
        File.WriteAllText(DefaultConfigurationInformation.LocalFile(AppDeviceConfigFileName), JsonSerializer.Serialize(AppDeviceConfig, JsonOptions));
    }

    public async Task SaveSettingsAsync()
    {
        await SaveSettingsAsync(AppConfig);
        await SaveSettingsAsync(AppDeviceConfig);
    }

    public Task SaveSettingsAsync(AppConfig config)
    {
        // The in-memory value is replaced before the write begins, so it stays replaced even if
        // writing throws.
        AppConfig = config;
        return WriteAsync(DefaultConfigurationInformation.RoamingFile(AppConfigFileName), config);
    }

    public Task SaveSettingsAsync(AppDeviceConfig config)
    {
        AppDeviceConfig = config;
        return WriteAsync(DefaultConfigurationInformation.LocalFile(AppDeviceConfigFileName), config);
    }

    /// <summary>
    /// The key is split at '.' and offered to AppConfig, then to AppDeviceConfig; a licence that
    /// is taken also sets the active user.
    /// </summary>
    public bool TryApplySetting(string Key, string Value)
    {
        // A key such as "A.B" becomes ["A", "B"]. AppConfig is asked first, so a key that both
        // objects accept only changes AppConfig and leaves the user as it is.
        string[] key = Key.Split('.');
        if (AppConfig.TryApplySetting(key, Value))
            return true;
        if (!AppDeviceConfig.TryApplySetting(key, Value))
            return false;
        activeUser.SetUserForLicense(AppDeviceConfig.License);
        return true;
    }

    public bool TryGetSetting(string Key, out string Value)
    {
        string[] key = Key.Split('.');
        return AppConfig.TryGetSetting(key, out Value) || AppDeviceConfig.TryGetSetting(key, out Value);
    }

    /// <summary>
    /// Nothing is held open between calls, so disposing has no work to do.
    /// </summary>
    public ValueTask DisposeAsync() => ValueTask.CompletedTask;

    private static async Task<T> ReadAsync<T>(string path) where T : new()
    {
        // A missing file, JSON that fails to parse, or a file that holds JSON null all give a
        // fresh default object; I/O errors are not caught.
        if (!File.Exists(path))
            return new();
        try
        {
            await using FileStream stream = File.OpenRead(path);
            return await JsonSerializer.DeserializeAsync<T>(stream, JsonOptions) ?? new();
        }
        catch (JsonException)
        {
            return new();
        }
    }

    private static async Task WriteAsync<T>(string path, T value)
    {
        // File.Create replaces the contents of any existing file.
        await using FileStream stream = File.Create(path);
        await JsonSerializer.SerializeAsync(stream, value, JsonOptions);
    }
}
