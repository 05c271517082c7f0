/*
 * Describes one graph log slot on a drive, built from a data-log info response, and starts reads
 * of that slot into an archive file. Both read methods delete any existing target file, create a
 * zip archive and run a GraphReader inside one drive communication task, through
 * SleepLocker.DoActionSleepLocked. One returns the graph in a disposable handle, and the other
 * only writes the archive. RefreshSlot fetches the slot with the same id again, so the reader
 * works from current values.
 */
using System.Diagnostics.CodeAnalysis;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Utilities.Utilities;
using PluginManager.Coms.Profile;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.GraphIO;

internal readonly record struct Q3GraphFileSlot(
    uint SlotId,
    DateTime TimeStamp,
    uint LogPeriod,
    string Cause,
    uint LogSize,
    uint CommonDataFieldsPerEntry,
    uint ControlDataFieldsPerEntry,
    uint OemDataFieldsPerEntry,
    ComProfile ComProfile
)
    : IGraphFileSlot
{
    /// <summary>
    /// 1ns = 1e-9s
    /// 1 tick = 100ns = 1e-7s
    /// </summary>
    private const double NanosecondsPerTick = 100d;

    /// <summary>
    /// The event time is seconds since the Unix epoch plus nanoseconds, converted to ticks and
    /// rounded. For example, 1,234,567 ns gives 12,345.67, which rounds to 12,346 ticks. Math.Round
    /// uses banker's rounding here, so 50 ns gives 0.5 and rounds to 0 ticks.
    /// </summary>
    internal Q3GraphFileSlot(ComProfile profile, com.syvetec.q3.serial_com.features.data_log.Response_Data_Log_Info rdli)
        : this(
            rdli.MEchoDataLogFileIndex,
            DateTime.UnixEpoch.AddSeconds(rdli.MEventTime.Seconds)
                .AddTicks((long)Math.Round(rdli.MEventTime.Nanos / NanosecondsPerTick)),
            rdli.MLogTimePeriod,
            rdli.MReasonText.Value,
            rdli.MLogSize,
            rdli.MCommonDataFieldsPerEntry,
            rdli.MControlDataFieldsPerEntry,
            rdli.MOemDataFieldsPerEntry,
            profile
        )
    {
    }

    /// <summary>
    /// These are explicit interface implementations, visible only through IGraphFileSlot, and they
    /// present the cause as the slot's title.
    /// </summary>
    string IGraphFileSlot.TitleLabel => Resources.Utilities.Cause;
    string IGraphFileSlot.TitleValue => Cause;

    public async Task<IDisposableReferenceHandle<IGraphFile>> ReadGraphFileAsync(
        FileInfo file,
        TaskProgressReporterBuilder reporter,
        CancellationToken token
    )
    {
        // The whole read runs inside one drive communication task, so the archive is written while
        // the connection is held. A struct's lambdas cannot capture this, so a copy goes in.
        var slot = this;
        return await ComProfile.RunQ3ComTask<IDisposableReferenceHandle<IGraphFile>>(async (com, token) =>
            {
                // Any earlier file at the path is removed so the archive starts empty.
                if (file.Exists)
                {
                    file.Delete();
                }

                var zip = IArchive.FromZipFile(file, System.IO.Compression.ZipArchiveMode.Create);
                // The archive is disposed when the reader finishes or throws. The returned handle
                // holds the in-memory graph, not the archive.
                await using (zip)
                {
                    var reader = new GraphReader(
                        slot,
                        zip,
                        new GraphAttributeProvider(),
                        new GraphDataProvider()
                    );
                    // The result of the locked read, wrapped in a disposable handle, is what
                    // RunQ3ComTask returns to the caller.
                    return await SleepLocker
                        .DoActionSleepLocked(async () =>
                            DisposableReferenceHandle.New<Q3GraphFile>(
                                await reader.ReadGraphFileOpen(com, reporter, token)
                            )
                        )
                        .AllowContextSwitch();
                }
            },
            token
        );
    }

    public async Task ReadGraphFileNoOpenAsync(FileInfo file, TaskProgressReporterBuilder reporter, CancellationToken token)
    {
        // The struct is copied into a local for the same reason as in ReadGraphFileAsync, so the
        // lambda can capture it.
        var slot = this;
        await ComProfile.RunQ3ComTask(async (com, token) =>
            {
                if (file.Exists)
                {
                    file.Delete();
                }

                var zip = IArchive.FromZipFile(file, System.IO.Compression.ZipArchiveMode.Create);
                await using (zip)
                {
                    var reader = new GraphReader(
                        slot,
                        zip,
                        new GraphAttributeProvider(),
                        new GraphDataProvider()
                    );
                    await SleepLocker
                        .DoActionSleepLocked(async () =>
                        {
                            await reader.ReadGraphFileNoOpen(com, reporter, token);
                        })
                        .AllowContextSwitch();
                }
            },
            token
        );
    }

    /// <summary>
    /// GraphReader calls this before reading anything. A null result makes the open read throw and
    /// the no-open read write nothing.
    /// </summary>
    public async Task<Q3GraphFileSlot?> RefreshSlot(IQ3Com com, CancellationToken token) =>
        await GraphFileProvider.GetSlot(com, SlotId, token);
}
