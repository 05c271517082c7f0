using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;
using SYVETEC.MagExplorer.Mage.Resources;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;
using Spectre.Console;
using System.Collections.Immutable;
using Table = Spectre.Console.Table;

namespace SYVETEC.MagExplorer.Mage.Utilities.DataDisplayHelpers;

internal static class DataRowDisplay
{
    /// <summary>
    /// Prints the file row above the device row in one table, with a data-source column placed
    /// first.
    /// </summary>
    internal static void PrintDataRow(IActiveUser activeUser, HeaderRow header, DataRow fileDataRow, DataRow dataRow)
    {
        // Build the Table
        var table = new Table();
        // Add Columns
        var displayColumns = GetDisplayColumns(header, activeUser);

        // Add data source column first.
        table.AddColumn(Output.DataSourceColumn);
        foreach (var (Name, Index) in displayColumns)
            table.AddColumn(Name);

        // Add Rows
        table.AddRow(RowDataEnumerable(fileDataRow, displayColumns).Prepend(Output.DataSourceFile).ToArray());
        table.AddRow(RowDataEnumerable(dataRow, displayColumns).Prepend(Output.DataSourceDrive).ToArray());

        // Write the Table
        AnsiConsole.Write(table);
    }

    internal static void PrintDataRow(IActiveUser activeUser, HeaderRow header, DataRow dataRow)
    {
        // Build the Table
        var table = new Table();
        // Add Columns
        var displayColumns = GetDisplayColumns(header, activeUser);

        foreach (var (Name, Index) in displayColumns)
            table.AddColumn(Name);

        // Add Rows
        table.AddRow(RowDataEnumerable(dataRow, displayColumns).ToArray());

        // Write the Table
        AnsiConsole.Write(table);
    }

    /// <summary>
    /// A column is shown only if the user has Read access and its filter includes TUI.
    /// The original header index is kept for cell lookup.
    /// </summary>
    private static IReadOnlyList<IndexedColumn> GetDisplayColumns(HeaderRow header, IActiveUser activeUser)
    {
        return header.Columns.Select((column, index) => (column, index))
                .Where(x => activeUser.GetAccess(x.column.Access).HasFlag(AccessFlags.Read)
                         && x.column.DisplayFilter.HasFlag(ColumnDisplayFilter.TUI))
                .Select(x => new IndexedColumn(x.column.Name, x.index))
                .ToImmutableArray();
    }

    /// <summary>
    /// Cells are picked by the original header index, so a hidden column's data is skipped rather
    /// than shifting later cells.
    /// </summary>
    private static IEnumerable<string> RowDataEnumerable(DataRow row, IEnumerable<IndexedColumn> columns)
    {
        return from columnIndex in columns.Select(x => x.Index)
               let cellData = row.DataPoints[columnIndex]
               select cellData.Text;
    }

    private record IndexedColumn(string Name, int Index);
}
