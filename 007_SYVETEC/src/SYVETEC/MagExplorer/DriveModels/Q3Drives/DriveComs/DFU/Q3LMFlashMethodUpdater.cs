/*
 * Updates the Q3 supervisor firmware through an external flasher service and waits for the drive
 * to come back over USB. Update picks a path by profile. With no profile, the flasher is started
 * directly. With a profile, the drive's exclusive com is used to send a supervisor-update request
 * and close the port, and that step is passed to the flasher along with the image. Both paths
 * check that the file's flash method is LMFLashMethod and load the image, then share the final
 * DoDFUUpdate, which arms a RebootWatcher before starting the flasher and returns the profile
 * found after the USB reboot cycle.
 */
using System;
using System.Collections.Immutable;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using NLog;

using SYVETEC.MagExplorer.DriveModels.Q3Drives.Utilities;
using SYVETEC.MagExplorer.PluginManager;
using SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel;
using SYVETEC.MagExplorer.PluginManager.Models.ProtocolModel;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Utilities;

using global::PluginManager.Coms.Profile;


using PluginManager.Coms.Profile;


using SupervisorFirmwareUpdate;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs.DFU;

internal class Q3LMFlashMethodUpdater : Q3MethodUpdater
{
    private readonly FirmwarePackage.UnloadedFirmwareFile firmwareFile;
    private readonly NLog.Logger logger;

    /// <summary>
    /// Flasher service that performs the image transfer for LMFLashMethod files.
    /// </summary>
    private readonly IFirmwareComProtocolService<LMFLashMethod> tivaFlasher;

    public Q3LMFlashMethodUpdater(FirmwarePackage.UnloadedFirmwareFile unloadedFile, IComProfileService comProfileService, IFirmwareComProtocolService<LMFLashMethod> tivaFlasher)
        : base(comProfileService)
    {
        firmwareFile = unloadedFile;
        logger = NLog.LogManager.GetCurrentClassLogger();
        this.tivaFlasher = tivaFlasher;
    }

    public override int CompletionStepCount => 1;

    private ImmutableList<SerialProfile> GetSerialProfiles()
    {
        return comProfileService.ProfileList
                                .OfType<SerialProfile>()
                                .ToImmutableList();
    }


    public override async Task<ComProfile> Update(ComProfile profile, IActiveUser user, TaskProgressReporter rootReporter)
    {
        var reporter = rootReporter.MakeSubtask(Resources.DriveComs.UpdatingSupervisor);
        // A null profile leaves no connection to send a request through, so the flasher runs on
        // its own; otherwise the request goes over the drive's exclusive com task.
        return profile switch
        {
            null => await DoDFUUpdate(reporter).AllowContextSwitch(),
            var c => await c.RunQ3ExclusiveComTask(async q3 =>
                                                    await DoDFUUpdate(q3, reporter))
                            .AllowContextSwitch()
        };
    }

    private async ValueTask<ComProfile?> DoDFUUpdate(IQ3Com qcom, TaskProgressReporter reporter)
    {
        var serialProfile = GetSerialProfiles();
        var method = firmwareFile.FileMetadata.FlashMethod;
        // Any file whose flash method is not LMFLashMethod is rejected with an ArgumentException
        // before anything is loaded or sent.
        if (method is not LMFLashMethod lfm)
        {
            // Only Hits with a bug in the backend
            throw new ArgumentException(SYVETEC.MagExplorer.Resources.Resources.InternalErrors.InvalidDFUUpdateFlashMethod);
        }
        var loaded = await firmwareFile.Load()
                            .AllowContextSwitch();
        var lff = loaded;

        return await DoDFUUpdate(
            () =>
                tivaFlasher.RunUpdate(
                                async () =>
                                {
                                    // The callback handed to the flasher moves progress once
                                    // before and once after asking the drive to start its
                                    // supervisor update.
                                    reporter.Increment();

                                    try
                                    {
                                        logger.Debug("Sending DFU request");

                                        await qcom.WriteRead<Request_Supervisor_Update, Response_Supervisor_Update>(
                                                                                            new Request_Supervisor_Update(),
                                                                                            CancellationToken.None)
                                                                                        .AllowContextSwitch();
                                        // The port is closed right after the request; an
                                        // IOException here is ignored because the drive is
                                        // expected to drop off as it reboots.
                                        try
                                        {
                                            qcom.Close();
                                        }
                                        catch (System.IO.IOException)
                                        {// eat will we turned off
                                        }

                                    }
                                    catch (OperationCanceledException e)
                                    {
                                        // A cancellation means the response did not arrive before
                                        // the port closed; it is logged and the callback still
                                        // completes, so the flasher goes on.
                                        logger.Warn("Sent reboot to DFU, response not received bore port closed", e);
                                        // connection may not recover
                                    }
                                    reporter.Increment();
                                },
                                lff.FileData,
                                lfm),
            reporter);
    }


    private async ValueTask<ComProfile?> DoDFUUpdate(TaskProgressReporter reporter)
    {
        var serialProfile = GetSerialProfiles();
        var method = firmwareFile.FileMetadata.FlashMethod;
        if (method is not LMFLashMethod lfm)
        {
            // Only Hits with a bug in the backend
            throw new ArgumentException(SYVETEC.MagExplorer.Resources.Resources.InternalErrors.InvalidDFUUpdateFlashMethod);
        }
        var loaded = await firmwareFile.Load()
                            .AllowContextSwitch();
        var lff = loaded;
        // Without the connection step, progress moves once here, before the flasher starts.
        reporter.Increment();
        return await DoDFUUpdate(() => tivaFlasher.RunUpdate(
                                                        lff.FileData,
                                                        lfm),
                                reporter);
    }

    private async ValueTask<ComProfile?> DoDFUUpdate(Func<Task> StartUpdateCommand, TaskProgressReporter reporter)
    {
        // The watcher starts before the update command runs, so the USB disconnect the command
        // causes falls inside the watch window.
        var rw = new RebootWatcher(comProfileService);
        {
            using var ct = new CancellationTokenSource();
            try
            {
                rw.StartWatchingUSBCycle(ct.Token);
                // The command runs on the thread pool; if it throws, the exception propagates, the
                // reboot wait is skipped and the reporter is not finished.
                await Task.Run(StartUpdateCommand);

                try
                {
                    // Waits for the device to reappear after its USB cycle and returns its
                    // profile; a timeout becomes an IOException saying the device was not found
                    // after the update.
                    return (ComProfile?)await rw.WatchForRebootUSBCycle(null, ct.Token)
                                                .AllowContextSwitch();
                }
                catch (TimeoutException e)
                {
                    throw new System.IO.IOException(Resources.DriveComs.DeviceNotFoundPostDFU, e);
                }
                finally
                {

                    // Progress is finished whether the wait succeeds, times out or fails.
                    reporter.Finish();
                }
            }
            finally
            {
                // Cancelling the token stops the watcher on every exit path, including when the
                // update command throws.
                ct.Cancel();
            }
        }
    }

}
