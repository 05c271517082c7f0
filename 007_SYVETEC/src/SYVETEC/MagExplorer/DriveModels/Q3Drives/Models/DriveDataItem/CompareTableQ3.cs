/*
 * Builds the side-by-side view of two compared register tables. View takes the paired rows from
 * the base comparison and narrows them in turn by a text search over user-readable data points, by
 * a menu path substring and by modified or different flags. It then sorts the pairs by one column
 * of either side and splits them into aligned left and right lists. The filters and the sort are
 * deferred LINQ steps, so they run only when the final loop enumerates the rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveDataItem;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;
using NLog;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.DriveDataItem;

internal class CompareTableQ3(RegisterTable left, RegisterTable right, ISettings settings, HeaderRow headerRow) :
    CompareTable<RegisterTable, Register>(left, right)
{
    private readonly ISettings _settings = settings;
    private readonly HeaderRow _headerRow = headerRow;
    private readonly Logger logger = LogManager.GetCurrentClassLogger();

    public override (
        IReadOnlyList<DataRow> left,
        IReadOnlyList<DataRow> right) View(CompareInstructions ci)
    {
        var (filterAndSort, sortTable) = ci;
        IEnumerable<RowHolder> rows = ComparisonItems;
        // The left table's active user decides which data points count as visible on both sides.
        if (filterAndSort.TextFilter != "" && filterAndSort.TextFilter is not null)
            rows = SearchUserVisibleDataPoints(rows, LeftTable.Q3ActiveUser, filterAndSort.TextFilter, _settings.AppConfig.FuzzyFilter);

        if (filterAndSort.MenuFilter != "" && filterAndSort.MenuFilter is not null)
            rows = rows.Where(rh => FilterMenu(rh, filterAndSort.MenuFilter));

        // The exact ModifiedOrDifferent value keeps rows that pass either test. Any other value
        // except NoFilter applies each set flag as its own Where, so a row must pass every chosen
        // test.
        switch (filterAndSort.FilterOptions)
        {
            case Table.FilterOptions.ModifiedOrDifferent:
                rows = rows.Where(FilterModifiedOrDiff);
                break;
            case not Table.FilterOptions.NoFilter:
                if (filterAndSort.FilterOptions.HasFlag(Table.FilterOptions.ModifiedOnly))
                    rows = rows.Where(FilterModified);

                if (filterAndSort.FilterOptions.HasFlag(Table.FilterOptions.DifferencesOnly))
                    rows = rows.Where(FilterDataRowDiff);
                break;
        }

        // With no column chosen, rows sort by the UserID column.
        var sortColumn = filterAndSort.DataColumn
            ?? ParameterFieldIdLists.ColumnForId(ParameterFieldId.UserID);

        rows = Sort(rows, sortTable, filterAndSort.SortOrder, sortColumn);

        var leftRows = ImmutableList.CreateBuilder<DataRow>();
        var rightRows = ImmutableList.CreateBuilder<DataRow>();
        // The filters, the parallel search and the sort are deferred, so their exceptions surface
        // inside this loop, where they are logged and rethrown.
        try
        {
            // Adding both halves of each pair together keeps index i of the two lists on the same
            // register.
            foreach (var item in rows)
            {
                leftRows.Add(item.Left);
                rightRows.Add(item.Right);
            }
        }
        catch (Exception ex)
        {
            logger.Error(ex);
            throw;
        }
        return (LeftReadOnlyDataRow: leftRows.ToImmutable(), RightReadOnlyDataRow: rightRows.ToImmutable());
    }
    private static IEnumerable<RowHolder> SearchUserVisibleDataPoints(
        IEnumerable<RowHolder> rowHolder,
        IActiveUser user,
        string filterText,
        bool fuzzyFilter)
    {
        // AsOrdered keeps the incoming row order despite the parallel search. A pair survives when
        // either side has a user-readable data point matching the text.
        return rowHolder
        .AsParallel()
        .AsOrdered()
        .Where(row =>
        {
            if (!(row.Left.UserVisiableDataPoints(user).Any(x => x.Filter(filterText, fuzzyFilter)))
                && !row.Right.UserVisiableDataPoints(user).Any(x => x.Filter(filterText, fuzzyFilter)))
                return false;
            return true;
        });
    }

    private static bool FilterMenu(RowHolder rh, string? MenuFilter)
    {
        // A row matches when any of its menu path Uris contains the filter text as a
        // case-sensitive substring.
        bool FilterMenu(HashSet<Uri> uri)
            => uri.Any(y => y.ToString().Contains(MenuFilter!));
        return FilterMenu(rh.Left.Path) || FilterMenu(rh.Right.Path);
    }

    static bool FilterModified(RowHolder rh)
        => rh.Left.Modified || rh.Right.Modified;

    static bool FilterModifiedOrDiff(RowHolder rh)
        => FilterModified(rh)
        || FilterDataRowDiff(rh);

    /// <summary>
    /// At the first field whose values differ, the row counts as different unless both sides are
    /// read-only. For example, a differing field where only the left side is read-only returns
    /// true, while equal values on every field ID return false.
    /// </summary>
    static bool FilterDataRowDiff(RowHolder rh)
    {
        foreach (var key in ParameterFieldIdLists.FieldIDs)
        {
            var left = rh.Left.DataPoints[(int)key];
            var right = rh.Right.DataPoints[(int)key];
            if (left.CompareTo(right) != 0)
                return !(rh.Left.ReadOnly && rh.Right.ReadOnly);
        }
        return false;
    }

    private IEnumerable<RowHolder> Sort(
        IEnumerable<RowHolder> rows,
        FilterSortTable sortTable,
        Table.SortOrder sortOrder,
        IDataColumn sortColumn)
    {
        // An unknown sort table throws only once the ordering reads a key, but an unknown sort
        // order throws at once below.
        DataRow GetDataRow(RowHolder rh) => sortTable switch
        {
            FilterSortTable.Left => rh.Left,
            FilterSortTable.Right => rh.Right,
            _ => throw new InvalidOperationException(MagExplorer.Resources.Resources.InternalErrors.InvalidSortTableInQ3CompareTable)
        };

        // The column's position in the header row is used as the data-point index on the chosen
        // side.
        DataPoint GetDataPoint(RowHolder rh)
            => GetDataRow(rh).DataPoints[_headerRow.Columns.IndexOf(sortColumn)];

        return sortOrder switch
        {
            Table.SortOrder.Ascending => rows.OrderBy(GetDataPoint),
            Table.SortOrder.Descending => rows.OrderByDescending(GetDataPoint),
            _ => throw new InvalidOperationException(MagExplorer.Resources.Resources.InternalErrors.InvalidSortOrderInQ3CompareTable)
        };
    }

    /// <summary>
    /// The base comparison gets the shared empty register as its placeholder row.
    /// </summary>
    protected override Register GetEmptyDataRow()
        => EmptyRegister.Instance;
}

internal static class DataPointExtensions
{
    public static IEnumerable<DataPoint> UserVisiableDataPoints(this Register row, IActiveUser user)
        => row.DataPoints.Where(x => user.GetAccess(x.Access).HasFlag(AccessFlags.Read));

    public static IEnumerable<Register> SearchUserVisibleDataPoints(
        this IEnumerable<Register> rowHolder,
        IActiveUser user,
        string filterText,
        bool fuzzyFilter)
    {
        ArgumentNullException.ThrowIfNull(rowHolder);
        ArgumentNullException.ThrowIfNull(user);
        ArgumentNullException.ThrowIfNull(filterText);
        return rowHolder.Where(row => row.UserVisiableDataPoints(user).Any(x => x.Filter(filterText, fuzzyFilter)));
    }
}
