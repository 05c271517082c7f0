/*
 * Reads one graph log from a drive and writes it into an archive. The file info and metadata JSON
 * entries are written first, then a data entry is serialized from the data provider's output. The
 * two public entry points share ReadGraphFile and differ only in whether a DataSet builder goes
 * along, so that the read also yields an in-memory Q3GraphFile. The slot is refreshed from the
 * drive first, and if that yields nothing, no entries are written. Progress is reported as one
 * indeterminate task.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.ParIO;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Resources.Resources;
using SYVETEC.MagExplorer.Utilities.Utilities;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.GraphIO;

internal class GraphReader : IGraphReader
{
    private readonly Q3GraphFileSlot fileSlot;
    private readonly IArchive zip;
    private readonly IGraphAttributeProvider attributeProvider;
    private readonly IGraphDataProvider dataProvider;

    /// <summary>
    /// GraphFileReader looks up entries by these same names, so renaming one breaks reading
    /// archives written earlier.
    /// </summary>
    internal const string MetadataFileName = "manifest.json";
    internal const string DataFileName = "data";

    public GraphReader(
        Q3GraphFileSlot fileSlot,
        IArchive zip,
        IGraphAttributeProvider attributeProvider,
        IGraphDataProvider dataProvider
    )
    {
        this.fileSlot = fileSlot;
        this.zip = zip;
        this.attributeProvider = attributeProvider;
        this.dataProvider = dataProvider;
    }

    public async Task ReadGraphFileNoOpen(
        IQ3Com com,
        TaskProgressReporterBuilder reporter,
        CancellationToken token = default
    )
    {
        await ReadGraphFile(com, reporter, open: false, token).AllowContextSwitch();
    }

    public async Task<Q3GraphFile> ReadGraphFileOpen(
        IQ3Com com,
        TaskProgressReporterBuilder reporter,
        CancellationToken token = default
    )
    {
        // ReadGraphFile returns null here only when the slot refresh yields nothing, since the
        // builder is always created when open is true.
        return await ReadGraphFile(com, reporter, open: true, token).AllowContextSwitch()
            ?? throw new InvalidOperationException(
                InternalErrors.GraphFileNullWhenRequested
            );
    }

    private async Task<Q3GraphFile?> ReadGraphFile(
        IQ3Com com,
        TaskProgressReporterBuilder reporter,
        [NotNullWhen(true)] bool open,
        CancellationToken token = default
    )
    {
        var rep = reporter.IndeterminateTask(Shared.ReadingGraphFile);

        if (
            await fileSlot.RefreshSlot(com, token).AllowContextSwitch()
            is not Q3GraphFileSlot slot
        )
        {
            return null;
        }

        // The total is the log size plus the common and control field counts. For example, a log
        // size of 1000 with 8 common and 4 control fields gives 1012.
        rep.UpdateTotal(
            (int)(
                slot.LogSize
                + slot.CommonDataFieldsPerEntry
                + slot.ControlDataFieldsPerEntry
            )
        );

        // Metadata comes before the data because both the builder and the data provider take it as
        // input.
        var metadata = await GetMetadata(com, slot, rep, attributeProvider, token)
            .AllowContextSwitch();
        await WriteMetadata(zip, metadata, token);

        // Without open, no builder exists, and the data only goes to the archive entry.
        var data = open ? new Q3GraphFile.DataSet.Builder(metadata) : null;

        await ReadWriteData(com, zip, slot, metadata, data, rep, token);

        return
            data is not null
                ? new Q3GraphFile(FileMetadataExtensions.New(null), metadata, data.ToDataSets())
                : null;
    }

    private async Task ReadWriteData(
        IQ3Com com,
        IArchive zip,
        Q3GraphFileSlot slot,
        GraphFileMetadata metadata,
        Q3GraphFile.DataSet.Builder? data,
        TaskProgressReporter rep,
        CancellationToken token
    )
    {
        await zip.CreateEntry(DataFileName)
            .WriteAndHashAsync(async stream =>
            {
                // GetData receives the optional builder with the slot and metadata. The serializer
                // consumes its result inside WriteAndHashAsync, which writes it to the data entry.
                await JsonSerializer.SerializeAsync(
                    stream,
                    dataProvider.GetData(com, data, slot, metadata, rep, token),
                    cancellationToken: token
                );
            });
    }

    private static async Task WriteMetadata(
        IArchive zip,
        GraphFileMetadata metadata,
        CancellationToken token
    )
    {
        await zip.WriteJsonArchiveAsync("FileInfo.json", FileMetadataExtensions.New(null), token)
            .AllowContextSwitch();
        await zip
            .WriteJsonArchiveAsync(MetadataFileName, metadata, token)
            .AllowContextSwitch();
    }

    private static async Task<GraphFileMetadata> GetMetadata(
        IQ3Com com,
        Q3GraphFileSlot slot,
        TaskProgressReporter rep,
        IGraphAttributeProvider attributeProvider,
        CancellationToken token
    )
    {
        // The attribute provider returns three field-attribute groups, common, control and OEM,
        // which go into the metadata in that order.
        var (common, control, oem) = await attributeProvider.GetFiedAttributes(
            com,
            slot,
            rep,
            token
        );
        return new GraphFileMetadata(
            new Q3ParamMetadata(await com.GetDriveInfo(false, false, token)),
            slot.TimeStamp,
            slot.LogPeriod,
            slot.LogSize,
            slot.Cause,
            common,
            control,
            oem
        );
    }
}
