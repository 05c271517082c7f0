/*
 * Holds the single application-level user and answers permission and access checks for that user
 * alone. The user is set either from a validated license or by switching. Switching requires the
 * current user to hold SwitchUser and raises the update event only when the user actually changes.
 * Setting the user from a license raises no event.
 */
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Models.SettingsModels.LicenseData;
using SYVETEC.MagExplorer.Utilities.Utilities;
using SYVETEC.MagExplorer.Utilities.Utilities.EventPropagation;

namespace SYVETEC.MagExplorer.Utilities.Services.UserManagement;

public class ActiveUser : IActiveUser
{
    public IEnumerable<User> ActiveUsers => [_User];
	private User _User;

	private readonly WeakEventPropagator<Action<IActiveUser>> onUpdateEvent;

	public ActiveUser(User user)
	{
		_User = user;
		onUpdateEvent = new WeakEventPropagator<Action<IActiveUser>>();
	}

	public event Action<IActiveUser> OnUpdate
	{
		add => onUpdateEvent.AddListener(value);
		remove => onUpdateEvent.RemoveListener(value);
	}

	public async ValueTask SetUserForLicenseAsync(License license)
	{
		// The validated license's user replaces the current one without notifying listeners.
		User user = await license.ValidateAsync();
		_User = user;
	}

	public void SetUserForLicense(License license)
	{
		User user = license.Validate();
		_User = user;
	}

	public bool HasPermission(Permission permission)
	{
		return _User.HasPermission(permission);
	}

	public Task<bool> HasPermissionAsync(Permission permission)
	{
		return _User.HasPermissionAsync(permission);
	}

	public void SwitchUser(string username)
	{
		// The permission is checked on the current user, so a user without SwitchUser cannot
		// switch away.
		if (!HasPermission(Permission.SwitchUser))
			return;

		// An unknown name or the already active user leaves the state unchanged.
		if (Users.GetUserForName(username) is not User user || user == _User)
			return;

		_User = user;
		onUpdateEvent.Raise((x) => x(this));
	}

	public void SwitchUser(User user)
	{
		if (!HasPermission(Permission.SwitchUser) || user == _User)
			return;

		_User = user;
		onUpdateEvent.Raise((x) => x(this));
	}

	public AccessFlags GetAccess(AccessData accessData)
	{
		return accessData.EffectiveUserAccess([_User]);
	}
}
