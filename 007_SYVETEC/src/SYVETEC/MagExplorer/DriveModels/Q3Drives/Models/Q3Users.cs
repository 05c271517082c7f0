/*
 * Defines the three Q3 access levels and maps a selection parameter's current value to one of them
 * through the text of the matching selection, compared case-insensitively, falling back to User
 * when nothing matches.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.DriveDataItem;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models;

[SuppressMessage("Style", "IDE1006:Naming Styles")]
internal static class Q3Users
{
    #region Users


    public static readonly User Q3User = new("User");
    public static readonly User Q3Engineer = new("Engineer");
    public static readonly User Q3Factory = new("Factory");

    /// <summary>
    /// A new array is built on each access.
    /// </summary>
    public static User[] Q3UserList =>
    [
        Q3User,
        Q3Engineer,
        Q3Factory
    ];

    #endregion

    public static User GetUserFromPassword(SelectionParameter psp) =>
        Q3UserList.FirstOrDefault(x => x.Name.Equals(psp.Selections.FirstOrDefault(
            x => (long) x.Value == psp.Value)?.text, StringComparison.InvariantCultureIgnoreCase),
            Q3User);
}
