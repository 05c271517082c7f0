/*
 * Permission checks for groups. Permissions is a bit set indexed by the numeric value of each
 * Permission. A Group holds one fixed Permissions set plus advanced permissions whose grants count
 * only while their own IsValid check passes. Every Group check tries the fixed set first and turns
 * to the advanced entries only if that fails.
 */
using System.Collections;
using System.Runtime.CompilerServices;

namespace SYVETEC.MagExplorer.Utilities.Services.UserManagement;

/// <summary>
/// Base for conditional grants: its Permissions apply only while IsValid or IsValidAsync returns
/// true.
/// </summary>
public abstract record AdvancedPermission(Permissions Permissions)
{
	public abstract ValueTask<bool> IsValidAsync();

	public abstract bool IsValid();
}

/// <summary>
/// Permission which rights are only valid until a set Date/Time
/// </summary>
/// <param name="PermissionId">Permission Identifer</param>
/// <param name="TimeCap">Date which sets the cap until Permission is valid</param>
public record TimeLockedPermission(Permissions PermissionId, DateTime TimeCap) : AdvancedPermission(PermissionId)
{
	/// <summary>
	/// No asynchronous work; this wraps the synchronous check.
	/// </summary>
	public override ValueTask<bool> IsValidAsync() => ValueTask.FromResult(IsValid());

	public override bool IsValid()
	{
		// Strict comparison, so the grant has already lapsed at exactly TimeCap; DateTime
		// comparison ignores Kind, so TimeCap is compared as if it were local time.
		return DateTime.Now < TimeCap;
	}
}

public readonly record struct Group(string Name, Permissions Permissions, AdvancedPermission[] AdvancedPermissions)
{
	public Group(string Name, Permissions Permissions) : this(Name, Permissions, [])
	{
	}

	/// <summary>
	/// [] goes through Permissions.Create, giving a sized but empty bit set.
	/// </summary>
	public Group(string Name) : this(Name, Services.UserManagement.Permissions.Create([]), [])
	{
	}

	public async Task<bool> HasAnyPermissionAsync(params Permission[] permissions)
	{
		// An empty request grants nothing.
		if (permissions.Length == 0)
			return false;

		// The fixed set is checked for every requested permission first, so advanced entries are
		// only evaluated when none of them is granted there.
		if (permissions.Any(Permissions.HasPermission))
		{
			return true;
		}

		foreach (var permission in permissions)
		{
			foreach (AdvancedPermission advancedPermission in AdvancedPermissions)
			{
				// && short-circuits, so IsValidAsync is awaited only for entries that contain the
				// permission; validity is re-evaluated on each call, so a time-locked grant lapses
				// without changing the group.
				if (advancedPermission.Permissions.HasPermission(permission) && await advancedPermission.IsValidAsync())
				{
					return true;
				}
			}
		}
		return false;
	}

	public bool HasAnyPermission(params Permission[] permissions)
	{
		if (permissions.Length == 0)
			return false;

		if (permissions.Any(Permissions.HasPermission))
		{
			return true;
		}

		foreach (var permission in permissions)
		{
			foreach (AdvancedPermission advancedPermission in AdvancedPermissions)
			{
				if (advancedPermission.Permissions.HasPermission(permission) && advancedPermission.IsValid())
				{
					return true;
				}
			}
		}
		return false;
	}

	public async Task<bool> HasPermissionAsync(Permission permission)
	{
		if (Permissions.HasPermission(permission))
			return true;

		foreach (AdvancedPermission advancedPermission in AdvancedPermissions)
		{
			if (advancedPermission.Permissions.HasPermission(permission) && await advancedPermission.IsValidAsync())
			{
				return true;
			}
		}

		return false;
	}

	public bool HasPermission(Permission permission)
	{
		if (Permissions.HasPermission(permission))
			return true;

		foreach (AdvancedPermission advancedPermission in AdvancedPermissions)
		{
			if (advancedPermission.Permissions.HasPermission(permission) && advancedPermission.IsValid())
			{
				return true;
			}
		}

		return false;
	}
}

/// <summary>
/// Lets a collection expression such as [Permission.X, Permission.Y] build a Permissions through
/// Create.
/// </summary>
[CollectionBuilder(typeof(Permissions), nameof(Permissions.Create))]
public readonly record struct Permissions : IEnumerable<Permission>
{
	/// <summary>
	/// One bit per Permission value; copies of this struct share the same BitArray, so
	/// SetPermission through one copy is seen by all.
	/// </summary>
	private readonly BitArray PermissionMap;

	public Permissions()
	{
		// Sized to the largest defined value plus one: if that value is 5, bits 0 to 5 exist, and
		// a larger cast value makes Get or Set throw ArgumentOutOfRangeException.
		PermissionMap = new((int)Enum.GetValues<Permission>().Max() + 1);
	}

	public Permissions(Permission permission)
	{
		PermissionMap = new((int)Enum.GetValues<Permission>().Max() + 1);
		SetPermission(permission);
	}

	public Permissions(params Permission[] permissions) : this(permissions.AsSpan())
	{
	}

	public static Permissions Create(ReadOnlySpan<Permission> values)
	{
		return new Permissions(values);
	}

	/// <summary>
	/// Duplicate entries just set the same bit again.
	/// </summary>
	public Permissions(ReadOnlySpan<Permission> permissions)
	{
		PermissionMap = new((int)Enum.GetValues<Permission>().Max() + 1);
		foreach (var permission in permissions)
		{
			SetPermission(permission);
		}
	}

	public bool HasPermission(Permission permission)
	{
		return PermissionMap.Get((int)permission);
	}

	internal void SetPermission(Permission permission)
	{
		PermissionMap.Set((int)permission, true);
	}

	internal void UnsetPermission(Permission permission)
	{
		PermissionMap.Set((int)permission, false);
	}

	/// <summary>
	/// Yields the granted permissions in ascending numeric order; the bit position is the enum
	/// value.
	/// </summary>
	public IEnumerator<Permission> GetEnumerator()
	{
		var index = 0;
		foreach (var hasPermission in PermissionMap)
		{
			if ((bool)hasPermission)
			{
				yield return (Permission)index;
			}
			index++;
		}
	}

	System.Collections.IEnumerator
			System.Collections.IEnumerable.GetEnumerator()
			=> this.GetEnumerator();
}
