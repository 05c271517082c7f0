/*
 * Describes a register table column by id, access data, name, display filter and attributes.
 */
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;
public interface IDataColumn
{
    ulong ColumnId { get; }
    AccessData Access { get; }
    string Name { get; }
    ColumnDisplayFilter DisplayFilter { get; }
    ColumnAttributes ColumnAttributes { get; }

    /// <summary>
    /// Both checks must pass: a column without the requested display flag stays hidden even from a
    /// user with read access.
    /// </summary>
    bool IsColumnVisible(IActiveUser user, ColumnDisplayFilter cdf = ColumnDisplayFilter.GUI)
        => DisplayFilter.HasFlag(cdf) && user.GetAccess(Access).HasFlag(AccessFlags.Read);
}
