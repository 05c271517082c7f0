/*
 * A user is a name plus a set of groups, and every permission check asks each group in turn,
 * succeeding as soon as one group grants it. Equality and hashing compare Name and the Groups set
 * instance, which matters when a User is a key in AccessData.
 */
using System.Collections.Immutable;

namespace SYVETEC.MagExplorer.Utilities.Services.UserManagement;

public readonly record struct User(string Name, ImmutableHashSet<Group> Groups)
{
    /// <summary>
    /// A default User (such as Users.Noone) has no group set, and reads as having no groups.
    /// </summary>
    public ImmutableHashSet<Group> Groups { get => field ?? []; init => field = value; } = Groups;

    /// <summary>
    /// Creates a user with no groups, so every permission check on it returns false.
    /// </summary>
    public User(string name) : this(name, ImmutableHashSet.Create<Group>()) { }

    /// <summary>
    /// A default User has an empty Groups set, so this returns false for it.
    /// </summary>
    public bool HasPermission(Permission permission) => Groups.Any(group => group.HasPermission(permission));
    public bool HasAnyPermission(params Permission[] permissions)
    {
        // An empty permission list means nothing is granted, rather than being treated as
        // trivially satisfied.
        if (permissions.Length == 0)
            return false;

        foreach (Group group in Groups)
        {
            if (group.HasAnyPermission(permissions))
            {
                return true;
            }
        }

        return false;
    }

    public async Task<bool> HasAnyPermissionAsync(params Permission[] permissions)
    {
        if (permissions.Length == 0)
            return false;

        // Groups are awaited one at a time and the loop stops at the first group that grants
        // access; the set's iteration order is not defined.
        foreach (Group group in Groups)
        {
            if (await group.HasAnyPermissionAsync(permissions))
            {
                return true;
            }
        }

        return false;
    }

    public async Task<bool> HasPermissionAsync(Permission permission)
    {
        foreach (Group group in Groups)
        {
            if (await group.HasPermissionAsync(permission))
            {
                return true;
            }
        }

        return false;
    }
}
