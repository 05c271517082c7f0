/*
 * Exports a Drive as comma-separated text. DumpCSV replaces any existing file, then writes the
 * header row, the metadata rows from ExportMetadata and one row per parameter from the table view,
 * and finally flushes. Each row keeps only the header columns visible to the active user under the
 * GUI filter, so all rows line up column for column. CsvField quotes any field that holds a comma,
 * quote or line break.
 */
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using SYVETEC.MagExplorer.Resources;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;
using SYVETEC.MagExplorer.Utilities.Utilities;
using System.Linq;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.Exporters.CSVExport; 

internal class CSVDump : IFileExporter
{
    private readonly IActiveUser activeUser;

    public CSVDump(IActiveUser activeUser)
    {
        this.activeUser = activeUser;
    }

    public ExportFileTypeInfo ExportFileType => new("csv", FileExtension: ".csv");

    public bool SupportsFile<T>() where T : IFileModel
    {
        return typeof(T).IsSubclassOf(typeof(Drive));
    }

    public Task ExportFile(IFileModel file, FileInfo outputFile)
    {
        // Checks the runtime type, so any Drive subclass passes and any other model is rejected
        // with an argument exception.
        if (!file.GetType().IsSubclassOf(typeof(Drive)))
        {
            throw new ArgumentException(MagExplorer.Resources.Resources.InternalErrors.InternalError28);
        }

        return DumpCSV((Drive)file, outputFile);
    }

    public async Task DumpCSV(Drive file, FileInfo outputFile)
    {
        // OpenWrite does not truncate, so without the delete a shorter export would leave trailing
        // bytes of the old file.
        if (outputFile.Exists) outputFile.Delete();

        await using var outStream = outputFile.OpenWrite();
        await using var sw = new StreamWriter(outStream);

        await WriteTableHeader(sw, file).AllowContextSwitch();
        await WriteMetadataRows(sw, file).AllowContextSwitch();
        await WriteParameters(sw, file).AllowContextSwitch();

        await sw.FlushAsync().AllowContextSwitch();
    }

    private async Task WriteMetadataRows(TextWriter output, Drive drive)
    {
        foreach (var metadata in drive.ExportMetadata)
        {
            await WriteMetadataTable(output, drive, metadata).AllowContextSwitch();
        }
    }

    private async Task WriteMetadataTable(TextWriter output, Drive drive, IEnumerable<ExportMetadataItem> metadataTable)
    {
        foreach (var metadata in metadataTable)
        {
            await WriteMetadataRow(output, drive, metadata).AllowContextSwitch();
        }
    }

    private Task WriteMetadataRow(TextWriter output, Drive drive, ExportMetadataItem metadataItem)
    {
        // For each visible column, emits Key where the column ID equals KeyColumn, else Value
        // where it equals ValueColumn, else an empty field; with columns 3, 5, 7, KeyColumn 3 and
        // ValueColumn 7 the row is Key,,Value.
        var columnValue = drive.Header.Columns.Where(c => c.IsColumnVisible(activeUser, ColumnDisplayFilter.GUI))
                                              .Select(c => metadataItem.KeyColumn == c.ColumnId
                                                 ? metadataItem.Key: metadataItem.ValueColumn == c.ColumnId
                                                 ? metadataItem.Value : "");

        return output.WriteLineAsync(string.Join(',', columnValue.Select(v => CsvField(v))));
    }
    
    private async Task WriteParameters(TextWriter output, Drive drive)
    {
        var parameters = drive.Parameters.View(new Table.FilterAndSortInstructions());
        foreach (var parameter in parameters)
        {
            await WriteParameter(output, drive, parameter).AllowContextSwitch();
        }
    }

    private Task WriteParameter(TextWriter output, Drive drive, DataRow parameter)
    {
        var parRow = RowFromParameter(drive, parameter);

        return output.WriteLineAsync(string.Join(',', parRow.Select(v => CsvField(v))));
    }

    private static string CsvField(object value)
    {
        var text = value?.ToString() ?? "";
        // The text a,b is written as "a,b" and a"b as "a""b"; text with none of these characters
        // stays as is, and null becomes an empty field.
        if (text.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0) return text;
        return "\"" + text.Replace("\"", "\"\"") + "\"";
    }

    private IEnumerable<string> RowFromParameter(Drive drive, DataRow parameter)
    {
        // Data points are matched to header columns by position, so the visibility check uses the
        // same index and the row stays aligned with the header row.
        for (int index = 0; index < parameter.DataPoints.Count; ++index)
        {
            if (!drive.Header.Columns[index].IsColumnVisible(activeUser, ColumnDisplayFilter.GUI))
                continue;

            var d = parameter.DataPoints[index];
            // Cells without the Read access flag are exported as empty fields instead of their
            // text.
            yield return d.AccessFlags.HasFlag(AccessFlags.Read) ? d.Text : "";
        }
    }

    private Task WriteTableHeader(TextWriter output, Drive drive)
    {
        var headerTuple = String.Join(',', drive.Header.Columns.Where(c => c.IsColumnVisible(activeUser, ColumnDisplayFilter.GUI))
                                                                .Select(c => CsvField(c.Name)));

        return output.WriteLineAsync(headerTuple);
    }
}
