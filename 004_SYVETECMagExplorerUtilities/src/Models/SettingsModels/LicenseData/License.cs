using SYVETEC.MagExplorer.Utilities.Services.UserManagement;

namespace SYVETEC.MagExplorer.Utilities.Models.SettingsModels.LicenseData;

/// <summary>
/// The licence the settings hold. Neither the key format nor a key to verify licences with is
/// part of this code base, so no key can be validated: the key constructor refuses every key, and
/// the type is never read back from a settings file. Without a licence the user is Users.Noone.
/// </summary>
public record License
{
    public LicenseType LicenseType { get; } = LicenseType.None;

    public License()
    {
    }

    /// <exception cref="ArgumentOutOfRangeException">The key cannot be validated.</exception>
    public License(string key)
    {
        throw new ArgumentOutOfRangeException(nameof(key));
    }

    public User Validate() => LicenseType switch
    {
        LicenseType.SYVETEC => Users.SYVETECUser,
        LicenseType.Standard => Users.Anyone,
        _ => Users.Noone,
    };

    public ValueTask<User> ValidateAsync() => ValueTask.FromResult(Validate());
}
