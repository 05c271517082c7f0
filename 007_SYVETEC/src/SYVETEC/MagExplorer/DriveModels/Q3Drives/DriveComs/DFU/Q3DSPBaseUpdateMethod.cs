/*
 * Updates a drive's DSP firmware from a set of files and then returns the communication profile to
 * use once the drive has rebooted. The public Update claims exclusive Q3 communication, flashes
 * each file in order through Q3DSPUpdateMethod, and then runs one cleanup stage. Cleanup starts a
 * reboot watcher, polls the drive's flash-write progress for the motor and line sides, waits up to
 * 15 seconds for the reboot, and then picks the matching serial profile again. All stages report
 * progress under the same root reporter.
 */
using SYVETEC.MagExplorer.PluginManager.Coms.Profile;
using static SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel.FirmwarePackage;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Utilities.Utilities;
using System.Collections.Immutable;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs.DFU;

internal class Q3DSPBaseUpdateMethod : Q3MethodUpdater
{
    private readonly ImmutableArray<UnloadedFirmwareFile> unloadedFiles;

    private readonly NLog.Logger logger;

    /// <summary>
    /// One step for each DSP file plus two more, which match the two subtasks the cleanup creates
    /// on the root reporter (saving firmware and waiting for reboot).
    /// </summary>
    public override int CompletionStepCount => unloadedFiles.Length + 2;

    public Q3DSPBaseUpdateMethod(ImmutableArray<UnloadedFirmwareFile> unloadedFiles, PluginManager.ServiceContracts.IComProfileService comProfileService) : base(comProfileService)
    {
        this.unloadedFiles = unloadedFiles;
        logger = NLog.LogManager.GetCurrentClassLogger();
    }

    public override async Task<global::PluginManager.Coms.Profile.ComProfile> Update(global::PluginManager.Coms.Profile.ComProfile profile, SYVETEC.MagExplorer.Utilities.Contracts.IActiveUser user, TaskProgressReporter rootReporter)
    {
        ArgumentNullException.ThrowIfNull(profile, nameof(profile));
        logger.Debug("Update DSPs");

        // The inner Update runs inside the exclusive communication task, and the claim must be
        // confirmed before its profile is used.
        var lProfile = await (await profile.RunQ3ExclusiveComTask(q3 => Update(q3, profile, rootReporter))).ConfirmClaimAsync();

        return lProfile.Profile;
    }

    private async Task<IDriveProfile> Update(IQ3Com com, global::PluginManager.Coms.Profile.ComProfile profile, TaskProgressReporter rootReporter)
    {
        // Files are flashed one after another on the same connection, and cleanup runs only once,
        // after the last file.
        foreach (UnloadedFirmwareFile unloadedFile in unloadedFiles)
        {
            logger.Debug("Updating DSP: {dsp}", unloadedFile.FileMetadata.FilePath);

            var op = new Q3DSPUpdateMethod(unloadedFile, rootReporter);

            await op.Update(com);
            logger.Debug("Done Updating DSP: {dsp}", unloadedFile.FileMetadata.FilePath);
        }

        return await WaitForDriveCleanupAsync(com, profile, rootReporter);
    }

    private async Task<IDriveProfile> WaitForDriveCleanupAsync(IQ3Com com, global::PluginManager.Coms.Profile.ComProfile profile, TaskProgressReporter r)
    {
        var rw = new RebootWatcher(comProfileService);
        using var ct = new CancellationTokenSource();
        try
        {
            logger.Debug("Waiting for Drive to complete writing to flash");

            // The watcher starts before write-status polling so that a COM cycle beginning as soon
            // as flashing ends is still seen.
            var rebootWatcherTask = Task.Run(() => rw.StartWatchingCOMCycle(com, ct.Token).AllowContextSwitch()).AllowContextSwitch();
            await WaitForDSPWriteCompletionAsync(com, r).AllowContextSwitch();

            logger.Debug("Waiting for Drive to reboot");
            using var rebootReporter = r.MakeSubtask(Resources.DriveComs.WaitingForReboot);
            rebootReporter.Increment();

            try
            {
                // The 15-second limit counts from the end of flash writing, not from when the
                // watcher started.
                ct.CancelAfter(TimeSpan.FromSeconds(15));
                await rebootWatcherTask;
            }
            catch (Exception e) when (e is TimeoutException || e is OperationCanceledException)
            {
                logger.Warn(e, "Timeout exception when waiting for post DSP reboot. Perhaps device already reboot?");
                com.Close();
            }

            return UpdateProfile(profile);
        }
        catch (Exception e)
        {
            logger.Error(e, "Issue occoured when waiting for drive cleanup");
            throw;
        }
        finally
        {
            logger.Debug("Finished waiting for drive cleanup");
            // Cancelling here stops the watcher if it is still running, including when an
            // exception leaves this method early.
            ct.Cancel();
        }
    }

    /// <summary>
    /// Finds the first available serial profile with the same ProfileName as the profile before the
    /// update, or throws CommunicationFailureException if there is none.
    /// </summary>
    private IDriveProfile UpdateProfile(global::PluginManager.Coms.Profile.ComProfile currentProfile)
    {
        //After DSP update it's possible some profiles might be removed in favor over a new one
        var selectProfile = comProfileService
                            .ProfileList
                            .Where(x => x.Profile is global::PluginManager.Coms.Profile.SerialProfile)
                            .FirstOrDefault(x => x.Profile.ProfileName == currentProfile.ProfileName && x.IsAvailable);

        return selectProfile ?? throw new CommunicationFailureException(Resources.DriveComs.DeviceNotFoundPostDSPDFU);
    }

    private static async Task WaitForDSPWriteCompletionAsync(IQ3Com com, TaskProgressReporter rootReporter)
    {
        using var reporter = rootReporter.MakeSubtask(SYVETEC.MagExplorer.Resources.Resources.Shared.SavingFirmware);

        var s = await com.WriteRead<DSPFirmwareUpdate.Request_DSP_Update_Status, DSPFirmwareUpdate.Response_DSP_Update_Status>().AllowContextSwitch();

        // Each side is an integrated subtask sized at 1000, and the parent total is set to 2000
        // below.
        using var motorReporter = reporter.MakeIntegratedSubtask(Resources.DriveComs.MotorSideFirmwareInstallation, 1000);
        motorReporter.Increment((uint)s.MMotorCompletionPercentage);

        using var lineReporter = reporter.MakeIntegratedSubtask(Resources.DriveComs.LineSideFirmwareInstallation, 1000);
        lineReporter.Increment((uint)s.MLineCompletionPercentage);

        reporter.UpdateTotal(2000);

        // Polls status with no delay between requests until the parent's Complete reaches 2000.
        while (reporter.Complete < 2000)
        {
            s = await com.WriteRead<DSPFirmwareUpdate.Request_DSP_Update_Status, DSPFirmwareUpdate.Response_DSP_Update_Status>().AllowContextSwitch();
            // Only the difference is added: if the motor subtask stands at 300 and the drive now
            // reports 450, it is incremented by 150.
            motorReporter.Increment((uint)s.MMotorCompletionPercentage - motorReporter.Complete);
            lineReporter.Increment((uint)s.MLineCompletionPercentage - lineReporter.Complete);
        }
    }
}
