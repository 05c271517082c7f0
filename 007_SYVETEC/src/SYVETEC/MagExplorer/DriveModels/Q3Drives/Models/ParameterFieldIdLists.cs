/*
 * Defines a fixed set of columns for a register parameter table and answers queries about them.
 * InitDataColumnList runs once, during type initialization, and fills the shared DataColumns
 * array. ColumnForId, HeaderRow, GetDataColumns and FilteredColumnIds all read that array, and
 * FilteredColumnIds narrows it by the user's read access and a display filter. FieldIDs separately
 * lists every ParameterFieldId value, whether or not a column uses it.
 */
namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models;

using System.Collections.Immutable;
using Resources = SYVETEC.MagExplorer.Resources.Resources;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;

internal static class ParameterFieldIdLists
{
    /// <summary>
    /// Sorted by Id, so enumeration follows the enum's numeric order rather than the order in which
    /// the entries are written.
    /// </summary>
    internal static ImmutableArray<IDataColumn> DataColumns = InitDataColumnList();

    private static ImmutableArray<IDataColumn> InitDataColumnList()
    {
        // Eleven entries, each setting both Access and ReadOnlyAccess. Only Access is checked for
        // Read by FilteredColumnIds.
        var dcs = new[]
        {
            new Column
            {
                // With cdf = AHmi, (All & ~AHmi) & AHmi is 0, so FilteredColumnIds drops this
                // column. With cdf = All the overlap is nonzero and the column stays, if the user
                // can read it.
                Id = ParameterFieldId.MenuCode,
                Name = MagExplorer.Resources.Resources.Shared.HeaderMenu,
                DisplayFilter = ColumnDisplayFilter.All & ~ColumnDisplayFilter.AHmi,
                Access = AccessData.FactoryOnly,
                ReadOnlyAccess = AccessData.FactoryOnly,
            },
            new Column
            {
                Id = ParameterFieldId.RegisterID,
                Name = MagExplorer.Resources.Resources.Shared.HeaderParameterID,
                Access = AccessData.FactoryOnly,
                DisplayFilter = ColumnDisplayFilter.All & ~ColumnDisplayFilter.AHmi,
                ColumnAttributes = ColumnAttributes.PrimaryIndex | ColumnAttributes.UniqueIndex,
                ReadOnlyAccess = AccessData.FactoryReadOnly,
            },
            new Column
            {
                Id = ParameterFieldId.ParameterName,
                Name = MagExplorer.Resources.Resources.Shared.HeaderParameterName,
                DisplayFilter = ColumnDisplayFilter.All & ~ColumnDisplayFilter.AHmi,
                Access = AccessData.FactoryWriteEveryoneRead,
                ReadOnlyAccess = AccessData.EveryoneReadOnly,
            },
            new Column
            {
                Id = ParameterFieldId.UserID,
                Name = MagExplorer.Resources.Resources.Shared.HeaderUserId,
                Access = AccessData.FactoryWriteEveryoneRead,
                DisplayFilter = ColumnDisplayFilter.All, 
                ColumnAttributes = ColumnAttributes.UniqueIndex,
                ReadOnlyAccess = AccessData.EveryoneReadOnly,
            },
            new Column
            {
                Id = ParameterFieldId.CurrentValue,
                Name = MagExplorer.Resources.Resources.Shared.HeaderCurrentValue,
                Access = AccessData.Everyone,
                DisplayFilter = ColumnDisplayFilter.All,
                ColumnAttributes = ColumnAttributes.ValueColumn,
                ReadOnlyAccess = AccessData.EveryoneReadOnly,
            },
            new Column
            {
                Id = ParameterFieldId.DefaultValue,
                Name = MagExplorer.Resources.Resources.Shared.HeaderDefaultValue,
                Access = AccessData.FactoryWriteEveryoneRead,
                DisplayFilter = ColumnDisplayFilter.All & ~ColumnDisplayFilter.AHmi,
                ReadOnlyAccess = AccessData.FactoryReadOnly,
            },
            new Column
            {
                Id = ParameterFieldId.MinimumValue,
                Name = MagExplorer.Resources.Resources.Shared.HeaderMinimumValue,
                Access = AccessData.FactoryWriteEveryoneRead,
                DisplayFilter = ColumnDisplayFilter.All, 
                ReadOnlyAccess = AccessData.FactoryReadOnly,
            },
            new Column
            {
                Id = ParameterFieldId.MaximumValue,
                Name = MagExplorer.Resources.Resources.Shared.HeaderMaxiumnValue,
                Access = AccessData.FactoryWriteEveryoneRead,
                DisplayFilter = ColumnDisplayFilter.All, 
                ReadOnlyAccess = AccessData.FactoryReadOnly,
            },
            new Column
            {
                Id = ParameterFieldId.Units,
                Name = MagExplorer.Resources.Resources.Shared.HeaderUnits,
                Access = AccessData.FactoryWriteEveryoneRead,
                DisplayFilter = ColumnDisplayFilter.All,
                ReadOnlyAccess = AccessData.EveryoneReadOnly,
            },
            new Column
            {
                Id = ParameterFieldId.Precision,
                Name = MagExplorer.Resources.Resources.Shared.HeaderPrecision,
                Access = AccessData.FactoryOnly,
                DisplayFilter = ColumnDisplayFilter.All & ~ColumnDisplayFilter.AHmi,
                ReadOnlyAccess = AccessData.FactoryReadOnly,
            },
            new Column
            {
                Id = ParameterFieldId.Radix,
                Name = MagExplorer.Resources.Resources.Shared.HeaderPrecision,
                Access = AccessData.FactoryOnly,
                DisplayFilter = ColumnDisplayFilter.All & ~ColumnDisplayFilter.AHmi,
                ReadOnlyAccess = AccessData.FactoryReadOnly,
            },
        };

        // OrderBy is stable and compares enum values. Cast only changes the static type, since
        // every element is a Column.
        return dcs.OrderBy(x => x.Id).Cast<IDataColumn>().ToImmutableArray();
    }

    internal static IDataColumn ColumnForId(ParameterFieldId column)
    {
        // Linear search over the array. First throws InvalidOperationException when no column has
        // the id, for example a ParameterFieldId not listed above. The cast holds because every
        // entry is built as a Column.
        return DataColumns.First(x => ((Column)x).Id == column);
    }

    /// <summary>
    /// Builds a new HeaderRow over the shared array on every read.
    /// </summary>
    internal static HeaderRow HeaderRow => new(DataColumns, 1);

    private static readonly Lazy<IImmutableList<ParameterFieldId>> _FieldIDs = new Lazy<IImmutableList<ParameterFieldId>>(InitFieldIDList);
    private static IImmutableList<ParameterFieldId> InitFieldIDList =>
     [.. Enum.GetValues(typeof(ParameterFieldId)).Cast<ParameterFieldId>()];

    /// <summary>
    /// Evaluated during type initialization, and static initializers run in textual order. This
    /// must stay below the _FieldIDs declaration, because above it _FieldIDs would still be null
    /// and the type initializer would throw.
    /// </summary>
    internal static IEnumerable<ParameterFieldId> FieldIDs = _FieldIDs.Value;

    /// <summary>
    /// Deferred, so access is checked when the result is enumerated. A column passes only if the
    /// user has Read on its Access and its DisplayFilter shares a flag with cdf. Results keep the
    /// DataColumns order, and a cdf of zero yields nothing.
    /// </summary>
    internal static IEnumerable<ParameterFieldId> FilteredColumnIds(IActiveUser user, ColumnDisplayFilter cdf) =>
        GetDataColumns()
            .Where(column => user.GetAccess(column.Access).HasFlag(AccessFlags.Read))
            .Where(column => (column.DisplayFilter & cdf) != 0)
            .Select(column => column.Id);

    internal static IEnumerable<Column> GetDataColumns()
    {
        // OfType filters as well as casts, but no current entry is dropped.
        return DataColumns.OfType<Column>();
    }
}
