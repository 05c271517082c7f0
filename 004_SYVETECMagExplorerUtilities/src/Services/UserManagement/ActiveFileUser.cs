/*
 * Combines a per-file user with the application's active users so that permission and access
 * checks pass when any of them allows it. The file user can only be swapped for a member of the
 * fixed valid-user array. Each swap, and each update from the application user, raises this
 * object's own update event. Disposing removes the handler the constructor attached to the
 * application user.
 */
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Models.SettingsModels.LicenseData;
using SYVETEC.MagExplorer.Utilities.Utilities;
using SYVETEC.MagExplorer.Utilities.Utilities.EventPropagation;

namespace SYVETEC.MagExplorer.Utilities.Services.UserManagement;

public class ActiveFileUser : IActiveUser, IDisposable
{
	public IEnumerable<User> ActiveUsers
	{
		get
		{
			// The file user comes first, followed by every user the application user reports. For
			// example, one file user and one application user give two entries.
			return [_User, .. ApplicationUser.ActiveUsers];
		}
	}

	private readonly User[] validUsers;

	private readonly IActiveUser ApplicationUser;
	private readonly WeakEventPropagator<Action<IActiveUser>> onUpdateEvent = new();

	public event Action<IActiveUser> OnUpdate
	{
		add => onUpdateEvent.AddListener(value);
		remove => onUpdateEvent.RemoveListener(value);
	}

	private User _User;

	public ActiveFileUser(IActiveUser applicationUser, User fileUser, User[] validUsers)
	{
		applicationUser.OnUpdate += ActiveUser_OnUserChanged;
		this.ApplicationUser = applicationUser;
		this._User = fileUser;
		this.validUsers = validUsers;
	}

	public bool HasPermission(Permission permission)
	{
		return ActiveUsers.Any(user => user.HasPermission(permission));
	}

	public async Task<bool> HasPermissionAsync(Permission permission)
	{
		foreach (User user in ActiveUsers)
		{
			// Returns at the first user that grants the permission, so the checks for later users
			// are never awaited.
			if (await user.HasPermissionAsync(permission).AllowContextSwitch())
				return true;
		}
		return false;
	}

	/// <summary>
	/// Licenses do not change the file user.
	/// </summary>
	public ValueTask SetUserForLicenseAsync(License license)
	{
		return ValueTask.CompletedTask;
	}

	public void SwitchUser(string username)
	{
		foreach (User user in validUsers)
		{
			// Compares with plain string equality. An unknown name leaves the user unchanged and
			// raises no event.
			if (username == user.Name)
			{
				_User = user;
				onUpdateEvent.Raise((x) => x(this));
				break;
			}
		}
		return;
	}

	public void SwitchUser(User user)
	{
		// Only members of validUsers are accepted. Switching to the current user still raises the
		// event.
		if (!validUsers.Contains(user))
			return;

		_User = user;
		onUpdateEvent.Raise((x) => x(this));
	}

	private void ActiveUser_OnUserChanged(IActiveUser user)
	{
		// Forwards the change with this object as the sender, so listeners see the combined user
		// set.
		onUpdateEvent.Raise((x) => x(this));
	}

	#region IDisposable Support

	protected virtual void Dispose(bool disposing)
	{
		if (!disposedValue)
		{
			if (disposing)
			{
				ApplicationUser.OnUpdate -= ActiveUser_OnUserChanged;
			}
			disposedValue = true;
		}
	}

	private bool disposedValue;
	public AccessFlags GetAccess(AccessData accessData)
	{
		// Effective access is derived from the file user and the application users together.
		return accessData.EffectiveUserAccess(ActiveUsers);
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
	#endregion
}
