using SYVETEC.MagExplorer.Utilities.Models.SettingsModels.LicenseData;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;

namespace SYVETEC.MagExplorer.Utilities.Contracts;

/// <summary>
/// The user or users whose permissions and access apply right now.
/// </summary>
public interface IActiveUser
{
    IEnumerable<User> ActiveUsers { get; }

    event Action<IActiveUser> OnUpdate;

    bool HasPermission(Permission permission);

    Task<bool> HasPermissionAsync(Permission permission);

    /// <summary>
    /// True when any active user holds any of the permissions.
    /// </summary>
    async Task<bool> HasAnyPermissionAsync(params Permission[] permissions)
    {
        foreach (User user in ActiveUsers)
        {
            if (await user.HasAnyPermissionAsync(permissions))
                return true;
        }
        return false;
    }

    ValueTask SetUserForLicenseAsync(License license);

    void SwitchUser(string username);

    void SwitchUser(User user);

    AccessFlags GetAccess(AccessData accessData);
}
