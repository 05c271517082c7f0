/*
 * Exports a Drive model as one standalone HTML page with embedded CSS. The header block holds the
 * file name and metadata grids, followed by one table per static grouping of parameters.
 * ExportFile checks the model type, and DumpHtml then writes everything in order through a single
 * StreamWriter. The header cells and the data cells both use the same per-user GUI column
 * visibility, so they stay aligned.
 */
using SYVETEC.MagExplorer.PluginManager.Models;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using SYVETEC.MagExplorer.Resources;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;
using SYVETEC.MagExplorer.Utilities.Utilities;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Web;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.ParIO
{
    internal class HTMLDump : IFileExporter
    {
        readonly IActiveUser activeUser;
        public HTMLDump(IActiveUser activeUser) 
        {
            this.activeUser = activeUser;
        }
        /// <summary>
        /// Describes this exporter as HTML with the .html extension; a new info object is built on
        /// each read.
        /// </summary>
        public ExportFileTypeInfo ExportFileType => new ExportFileTypeInfo("HTML", ".html");

        /// <summary>
        /// Accepts only types strictly derived from Drive, because IsSubclassOf returns false for
        /// Drive itself.
        /// </summary>
        public bool SupportsFile<T>() where T : IFileModel => typeof(T).IsSubclassOf(typeof(Drive));

        public Task ExportFile(IFileModel file, FileInfo outputFile)
        {
            // Checks the runtime type the same way as SupportsFile, so an object of exactly Drive
            // is rejected.
            if (!file.GetType().IsSubclassOf(typeof(Drive)))
                throw new ArgumentException(Resources.Resources.InternalErrors.HTMLDumpInvalidExportType);
            return DumpHtml((Drive)file, outputFile);
        }

        async Task DumpHtml(Drive drive, FileInfo exportFile)
        {
            // The old file is deleted first because OpenWrite does not truncate, and a shorter
            // export would otherwise keep trailing bytes of the old content.
            if(exportFile.Exists)
                exportFile.Delete();
            await using FileStream outStream = exportFile.OpenWrite();
            await using StreamWriter sw = new StreamWriter(outStream);
            // The head, titled with the drive version, goes first; WriteBody then writes the
            // header block and calls back into WriteTable for the grid.
            await sw.WriteAsync(GetHeader(drive.DriveVersion)).AllowContextSwitch();
            await WriteBody(sw, Path.GetFileNameWithoutExtension(exportFile.Name), drive, async a =>
            {
                await WriteTable(a, drive).AllowContextSwitch();
            }).AllowContextSwitch();
            await sw.FlushAsync().AllowContextSwitch();
        }

        async Task WriteTable(TextWriter output, Drive drive)
        {
            await output.WriteLineAsync("<div id=\"datagrid\">").AllowContextSwitch();
            // Parameters are viewed with default filter and sort instructions and split by
            // StaticGrouping; each pair gives a group path, used as the caption, and that group's
            // rows.
            foreach ((string path, var item) in drive.Parameters.View(default(Table.FilterAndSortInstructions)).SplitByAndSort(x => x.StaticGrouping))
            {

                await output.WriteLineAsync("<table>").AllowContextSwitch();
                await output.WriteLineAsync($"<caption>{path}</caption>").AllowContextSwitch();
                // The header row is repeated in every group's table, so each table can be read on
                // its own.
                await WriteTableHeader(output, drive).AllowContextSwitch();
                await WriteTableBody(output, item, drive).AllowContextSwitch();
                await output.WriteLineAsync("</table>").AllowContextSwitch();
            }
            await output.WriteLineAsync("</div>").AllowContextSwitch();
        }

        async Task WriteTableBody(TextWriter output, List<DataRow> parameters, Drive drive)
        {
            await output.WriteLineAsync("<tbody>").AllowContextSwitch();
            foreach (DataRow d in parameters)
                await WriteParameter(output, drive, d).AllowContextSwitch();
            await output.WriteLineAsync("</tbody>").AllowContextSwitch();
        }

        async Task WriteParameter(TextWriter output, Drive drive, DataRow parameter)
        {
            // ORs the attributes of every data point together, so one Invalid cell marks the whole
            // row; an empty row yields None.
            var o = parameter.DataPoints.Aggregate(DataPoint.DataAttributes.None, (a,dp) => dp.Attributes | a);
            // Invalid takes precedence: a row that is both invalid and modified gets only the
            // invalid class.
            if (o.HasFlag(DataPoint.DataAttributes.Invalid))
            {
                await output.WriteLineAsync("<tr class=\"invalid\">").AllowContextSwitch();
            }
            else
            {
                if(parameter.Modified)
                {
                    await output.WriteLineAsync("<tr class=\"modified\">").AllowContextSwitch();
                }
                else
                {
                    await output.WriteLineAsync("<tr>").AllowContextSwitch();
                }
            }
            // Index i addresses both DataPoints and Header.Columns, so points must follow column
            // order. Hidden columns are skipped here just as in WriteTableHeader, which keeps each
            // cell under its heading.
            for (int i = 0; i < parameter.DataPoints.Count; i++)
            {
                if (drive.Header.Columns[i].IsColumnVisible(activeUser, ColumnDisplayFilter.GUI))
                    await WriteDataPoint(output, parameter, i).AllowContextSwitch();
            }

            await output.WriteLineAsync("</tr>").AllowContextSwitch();
        }

        static async Task WriteDataPoint(TextWriter output, DataRow parameter, int i)
        {
            var point = parameter.DataPoints[i];

            // A point without Read access still emits an empty cell, so the cells after it keep
            // their column positions.
            if (point.AccessFlags.HasFlag(AccessFlags.Read))
            {
                await output.WriteAsync("    <td>").AllowContextSwitch();
                // Values are HTML-encoded, so characters such as < or & appear as text instead of
                // markup.
                await output.WriteAsync(HttpUtility.HtmlEncode(point.Text)).AllowContextSwitch();
                await output.WriteLineAsync("</td>").AllowContextSwitch();
            }
            else
            {
                await output.WriteLineAsync("    <td></td>").AllowContextSwitch();
            }
        }

        async Task WriteTableHeader(TextWriter output, Drive drive)
        {
            await output.WriteLineAsync("<thead><tr>").AllowContextSwitch();
            foreach(var column in drive.Header.Columns.Where(c => c.IsColumnVisible(activeUser, ColumnDisplayFilter.GUI)))
            {
                await output.WriteAsync("<th>").AllowContextSwitch();
                await output.WriteAsync(HttpUtility.HtmlEncode(column.Name)).AllowContextSwitch();
                await output.WriteLineAsync("</th>").AllowContextSwitch();
            }
            await output.WriteLineAsync("</tr></thead>").AllowContextSwitch();
        }

        /// <summary>
        /// On screen, the body fills the viewport and the grid scrolls under sticky headers; in
        /// print, content may overflow and cells do not wrap. The modified and invalid classes
        /// match the row classes set in WriteParameter.
        /// </summary>
        private const string CSS = @"
@media screen {
    html,body {
        padding: 0;
        height: 100vh;
        max-height: 100vh;
    }

    body {
        margin: 0px;
        padding: 20px;
        display: flex;
        flex-direction: column;
        color: #333;
        justify-content: center;
        align-items: stretch;
        box-sizing: border-box;
        overflow: hidden;
    }
}

@media print {
    body {
        overflow: visible
    }
}

#header {
    display: flex;
    flex-direction: row;
    gap: 8px;
    /*align-items: center;*/
    .metadataColumn {
        display: grid;
        grid-template-columns: repeat(2, auto);
        grid-auto-rows: 1fr;
        height: fit-content;
        width: fit-content;
        div {
            text-align: left;
        }
        column-gap: 8px;
        row-gap: 2px;
    }
    #title {
        flex-grow: 1;
        margin: 0;
    }
}

#datagrid {
    flex: 0 1 auto;
    min-height: 0;
    min-width: 0;
    @media screen {
        overflow: scroll;
    }

    table {
        position: relative;
        border: 1px solid #ddd;
        padding: 8px;
        border-collapse: collapse;
        min-width: 100%;
    }

    td, th {
        border: 1px solid #ddd;
        @media screen {
            padding: 2px;
        }
        @media print {
            padding: 2px;
            white-space: nowrap;
        }
        text-align: center;
    }

    th {
        @media screen {
            overflow-wrap: break-word;
        }
        background-color: #eee;
        position: sticky;
        top: -1px;
        z-index: 2;
    }
}

.modified {
    color: #00497a;
    font-weight: bold;
}

.invalid {
    color: #FA8072;
    font-weight: bold;
}
";

        static string GetHeader(string title)
        {
#pragma warning disable IDE0057 // Use range operator
            // Returns only the doctype and head; the body is written separately, and the title
            // passed in is the drive version.
            return $@"
<!DOCTYPE html>
<head>
    <title>{title}</title>
    <style>{CSS}</style>
</head>
";
#pragma warning restore IDE0057 // Use range operator
        }

        /// <summary>
        /// Wraps the content header and the callback's output in the body element; the callback
        /// gets the same writer, so its output lands between them.
        /// </summary>
        static async Task WriteBody(TextWriter output, string filename, Drive drive, Func<TextWriter, Task> tableWriter)
        {
            await output.WriteLineAsync("<body>").AllowContextSwitch();
            await WriteContentHeader(output, filename, drive).AllowContextSwitch();
            await tableWriter(output).AllowContextSwitch();
            await output.WriteLineAsync("</body>").AllowContextSwitch();
        }

        static async Task WriteContentHeader(TextWriter output, string title, Drive drive)
        {
            await output.WriteLineAsync("<div id=\"header\">").AllowContextSwitch();
            await output.WriteLineAsync($"<h1 id=\"title\">{HttpUtility.HtmlEncode(title)}</h1>").AllowContextSwitch();

            // Each ExportMetadata entry is a collection of items, rendered as its own two-column
            // metadataColumn grid beside the title.
            foreach (var t in drive.ExportMetadata)
            {
                await WriteMetadataTable(output, t.ToImmutableArray()).AllowContextSwitch();
            }

            await output.WriteLineAsync("</div>").AllowContextSwitch();
        }

        static async Task WriteMetadataTable(TextWriter output, IReadOnlyList<ExportMetadataItem> data)
        {
            await output.WriteLineAsync("<div class=\"metadataColumn\" >").AllowContextSwitch();
            // Each item is deconstructed into four values, but only the last two are written. They
            // form a bold label cell and a value cell, which fill one row of the two-column grid.
            foreach ((var opf, var off, var l, var r) in data)
            {
                await output.WriteLineAsync($"<div><b>{HttpUtility.HtmlEncode(l)}</b></div>").AllowContextSwitch();
                await output.WriteLineAsync($"<div>{HttpUtility.HtmlEncode(r)}</div>").AllowContextSwitch();
            }
            await output.WriteLineAsync("</div>").AllowContextSwitch();
        }
    }
}
