/*
 * Upgrades the firmware of a QUATTRO-series drive. The check methods return null when an upgrade
 * may go ahead, or otherwise a resource message giving the reason. UpgradeAsync needs a drive
 * profile. Under SleepLocker it re-runs the version check over a Q3 connection and then calls
 * RunUpgradeAsync. RunUpgradeAsync runs the update steps from Q3MethodUpdater.Create one after
 * another, passing each the profile returned by the one before, and then rebinds Profile from
 * comProfiles. A null Profile means no drive is online, which is what the already-DFU path
 * requires.
 */
using System.IO;
using System.Threading;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Models;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Resources;
using SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel;
using SYVETEC.MagExplorer.PluginManager.Models.ProtocolModel;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using SharedResources = SYVETEC.MagExplorer.Resources.Resources;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SYVETEC.MagExplorer.PluginManager.Coms.Profile;
using PluginManager.Coms.Profile;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs.DFU;

internal sealed class Q3Updater : IDeviceFirmwareUpgrader
{
    #region Private fields

    private readonly FirmwarePackage firmwarePackage;
    private readonly IComProfileService comProfiles;
    private readonly IFirmwareComProtocolService<LMFLashMethod> tivaFlasher;
    private readonly IActiveUser user;

    /// <summary>
    /// Set by the constructor, then replaced by each update step and again by UpdateProfile.
    /// </summary>
    private ComProfile? Profile { get; set; }

    #endregion

    #region Construction

    internal Q3Updater(FirmwarePackage firmwarePackage,
                       SerialProfile profile,
                       IComProfileService comProfiles,
                       IFirmwareComProtocolService<LMFLashMethod> tivaFlasher,
                       IActiveUser User)
    {
        this.firmwarePackage = firmwarePackage;
        this.Profile = profile;
        this.comProfiles = comProfiles;
        this.tivaFlasher = tivaFlasher;
        this.user = User;
    }

    #endregion

    #region Interface calls

    public ValueTask<bool> CompatibleFirmwarePackage()
    {
        bool compatible = this.firmwarePackage.Manifest.Product == ProductSeries.QUATTRO;
        return ValueTask.FromResult(compatible);
    }

    /// <summary>
    /// The checks run in order and the first failure wins; the local checks come before any
    /// connection to the drive is opened.
    /// </summary>
    public async ValueTask<string?> CanUpgradeAsync()
    {
        if (this.Profile == null) return Resources.Q3Drives.DriveNotAvailable;

        if (!this.tivaFlasher.VerifyEnvironment()) return SharedResources.SharedErrors.MissingFirmwarePlugin;

        if (!await CompatibleFirmwarePackage()) return SharedResources.SharedErrors.WrongProfileForFirmwarePackage;

        // Opens a Q3 connection over the profile and lets the private overload compare versions.
        return await this.Profile.RunQ3ComTask(async (com, ct) =>
            {
                return await CanUpgradeAsync(com);
            })
           .ConfigureAwait(false);
    }

    public async ValueTask<string?> CanUpgradeAlreadyDFUAsync()
    {
        // The already-DFU path applies only when no online drive profile is held.
        if (this.Profile != null) return Resources.Q3Drives.DeviceIsOnline;

        if (!this.tivaFlasher.VerifyEnvironment()) return SharedResources.SharedErrors.MissingFirmwarePlugin;

        if (!await CompatibleFirmwarePackage()) return SharedResources.SharedErrors.WrongProfileForFirmwarePackage;

        // Asks the flasher whether a device is already waiting in DFU mode.
        if (!await this.tivaFlasher.CheckAlreadyDFU()) return SharedResources.SharedErrors.NoDeviceAvailableForUpdating;

        return null;
    }

    /// <summary>
    /// Q3 device update
    /// Validate firmware and drive info
    /// ensure that our manifest version is newer or equal to drive
    /// </summary>
    private async ValueTask<string?> CanUpgradeAsync(IQ3Com com)
    {
        // Ignores any cached info, so the comparison uses the drive's current version.
        Q3DriveInfo currentInfo = await com.GetDriveInfo(forceRequest: true, allowFallback: true)
                                           .ConfigureAwait(false);

        Q3DriveVersion updateVersion = new(this.firmwarePackage.Manifest.Version);
        // A manifest version that builds a value equal to the type's default is rejected as a bad
        // version.
        if (updateVersion == default) return SharedResources.SharedErrors.BadFirmwareFileFirmwareVersion;

        // Only a strictly lower version is refused. For example, an equal version passes, and a
        // lower one passes only when the manifest sets AllowDowngrade.
        if (updateVersion < currentInfo.Version && !firmwarePackage.Manifest.AllowDowngrade)
            return SharedResources.SharedErrors.FirmwareDowngradeUnsupported;

        return null;
    }

    /// <inheritdoc />
    public async ValueTask UpgradeAsync(TaskProgressReporterBuilder reporter)
    {
        if (Profile == null) throw new InvalidOperationException();

        // The re-check and the whole write both run inside the sleep lock.
        await SleepLocker.DoActionSleepLocked(async () =>
        {
            var updatermethod = await this.Profile.RunQ3ComTask(async (com, ct) =>
                {
                    return await CanUpgradeAsync(com);
                })
               .ConfigureAwait(false);

            // Any non-null reason stops the upgrade before writing; the IOException thrown here
            // does not carry that reason.
            if (updatermethod != null)
            {
                throw new IOException();
            }

            await RunUpgradeAsync(reporter).ConfigureAwait(false);
        }).ConfigureAwait(false);
    }

    /// <inheritdoc />
    public ValueTask UpgradeAlreadyDFUAsync(TaskProgressReporterBuilder reporter)
    {
        // No checks run here; this path relies on CanUpgradeAlreadyDFUAsync having reported null.
        return SleepLocker.DoActionSleepLocked(async () =>
        {
            await RunUpgradeAsync(reporter);
        });
    }

    #endregion

    #region Tools

    readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

    private async ValueTask RunUpgradeAsync(TaskProgressReporterBuilder reporter)
    {
        try
        {
            logger.Info("Starting Firmware Upgrade");

            IEnumerable<Q3MethodUpdater> updaterMethods = Q3MethodUpdater.Create(this.firmwarePackage,
                                                                                 this.comProfiles,
                                                                                 this.tivaFlasher);
            // The total is the sum of each step's CompletionStepCount. For example, steps of 3 and
            // 5 give a determinate task of 8.
            using (var r = reporter.DeterminateTask(SharedResources.Shared.WritingFirmware,
                                                    updaterMethods.Select(x => x.CompletionStepCount).Sum()))
            {
                foreach (var m in updaterMethods)
                    Profile = await m.Update(Profile!, this.user, r).AllowContextSwitch();

                // After the last step, the profile is re-resolved so that Profile points at the
                // registered serial profile.
                await UpdateProfile();
            }
        }
        catch (Exception ex) when (ex is ArgumentException or CommunicationFailureException or InternalError
                                        or ObjectDisposedException or InvalidOperationException or FormatException or
                                        SemaphoreFullException)
        {
            // Only the listed exception types are wrapped in an IOException that keeps their
            // message and inner exception; all others pass through unchanged.
            throw new IOException(ex.Message, ex);
        }
    }

    private async Task UpdateProfile()
    {
        // Looks for a serial profile whose name matches the current Profile's name.
        var driveProfile = comProfiles.ProfileList.Where(x => x.Profile is SerialProfile)
                                      .FirstOrDefault(x => x.Profile.ProfileName == Profile?.ProfileName);
        if (driveProfile != null)
        {
            await driveProfile.ConfirmClaimAsync();
            // Profile is replaced only when the registered profile differs from the one held.
            if (driveProfile.Profile != Profile) Profile = (SerialProfile)driveProfile.Profile;
        }
    }

    public void Dispose()
    {
        // Disposing the updater also disposes the firmware package it was given.
        this.firmwarePackage.Dispose();
    }

    public ValueTask DisposeAsync()
    {
        return this.firmwarePackage.DisposeAsync();
    }

    #endregion
}
