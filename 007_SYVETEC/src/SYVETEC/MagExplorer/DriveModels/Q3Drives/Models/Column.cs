/*
 * Immutable definition of one parameter-table column, holding its id, display name, access levels,
 * display filter and attributes, and exposed through IDataColumn.
 */
namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models;

using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;

internal record Column : IDataColumn
{
    public required ParameterFieldId Id { get; init; }

    public required string Name { get; init; }

    public required AccessData Access { get; init; } = AccessData.EveryoneReadOnly;
    public required AccessData ReadOnlyAccess { get; init; } = AccessData.EveryoneReadOnly;

    public ColumnDisplayFilter DisplayFilter { get; init; }

    public ColumnAttributes ColumnAttributes { get; init; }

    /// <summary>
    /// The interface id is the numeric ParameterFieldId value, cast to uint and then widened.
    /// </summary>
    ulong IDataColumn.ColumnId => (uint)this.Id;
}
