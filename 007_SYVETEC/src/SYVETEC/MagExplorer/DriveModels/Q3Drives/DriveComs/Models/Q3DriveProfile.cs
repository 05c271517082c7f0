/*
 * Wraps a ComProfile for a Q3 drive and decides whether the drive claims it. The constructor makes
 * a tentative claim for a valid SerialProfile, storing a copy with the Q3 serial config, and marks
 * any other profile Unclaimed. ConfirmClaimAsync then queries drive info over the profile to set
 * the final ClaimResult and firmware version. Dispose marks the profile unavailable and disposes
 * the stored ComProfile.
 */
using TaskTracker = SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs.DriveReaders;
using SYVETEC.MagExplorer.PluginManager.Coms;
using SYVETEC.MagExplorer.PluginManager.Coms.Profile;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using com.syvetec.q3.serial_com.features.drive_information;
using NLog;
using PluginManager.Coms.Profile;
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading;
using System.Threading.Tasks;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs.Models;

/// <summary>
/// A class representing a claimed drive profile, guarenteees a profile has been negotiated with a Q3 Drive.
/// </summary>
internal class Q3DriveProfile : IDriveProfile
{
    /// <summary>
    /// <see cref="IDriveProfile.Claim.Claim"/> gets set when we are able to negotiate a Q3Profile
    /// </summary>
    public IDriveProfile.Claim ClaimResult { get; private set; }
    public ComProfile? Profile { get; private set; }
    public IDriveFactory DriveFactory { get; private set; }
    public string ProductVersion { get; private set; }
    public string FirmwareVersion { get; private set; }
    public bool Hidden => false;

    /// <summary>
    /// True from construction until Dispose.
    /// </summary>
    public bool IsAvailable { get; private set; } = true;
    private readonly NLog.Logger logger = LogManager.GetCurrentClassLogger();

    public Q3DriveProfile(Q3Drives.DriveFactory driveFactory, ComProfile com)
    {
        DriveFactory = driveFactory;

        if (com is SerialProfile sp && sp.IsProfileValid())
        {
            // The with expression builds a copy carrying Q3ComExtensions.SerialProfileConfig; the
            // passed profile itself is not stored.
            Profile = sp with { ProfileConfig = Q3ComExtensions.SerialProfileConfig };
            // Left at the default value of the Claim type until ConfirmClaimAsync settles it.
            ClaimResult = default;
            ProductVersion = "Q3";
            FirmwareVersion = "----.--";
            return;
        }

        Profile = com;
        ClaimResult = IDriveProfile.Claim.Unclaimed;
        ProductVersion = "Unknown";
        FirmwareVersion = "----.--";
    }

    public async ValueTask<IDriveProfile> ConfirmClaimAsync(CancellationToken token)
    {
        logger.Debug("ConfirmClaimAsync. IsAvailable: {IsAvailable}; Profile Name: {Name}; CancellationToken: {token}", IsAvailable, Profile!.ProfileName, token);

        token.ThrowIfCancellationRequested();
        if (Profile is not null)
        {
            try
            {
                // On success the firmware version comes from the drive info response and the
                // profile is claimed.
                FirmwareVersion = (await GetDriveInfo(Profile, token)).MFwVersion.Value;
                ClaimResult = IDriveProfile.Claim.Claim;
            }
            catch (TaskTracker.CommunicationFailureException e) when (e.InnerException is ValidationException)
            {
                FirmwareVersion = "----.--";
                ClaimResult = IDriveProfile.Claim.Claim;
            }
            catch (Exception e) when (e is TaskTracker.UnsupportedCommunicationProfile or TaskTracker.CommunicationFailureException)
            {
                ClaimResult = IDriveProfile.Claim.Unclaimed;
            }
            catch (TimeoutException)
            {
                ClaimResult = IDriveProfile.Claim.Unclaimed;
            }
        }
        else
        {
            ClaimResult = IDriveProfile.Claim.Unclaimed;
        }

        // Returns this same instance, so the caller reads the updated ClaimResult from it.
        return this;
    }

    private async Task<Response_Drive_Info> GetDriveInfo(ComProfile cp, CancellationToken token)
    {
        return await DriveReader.GetDriveProductInfo(cp, this, token);
    }

    /// <summary>
    /// Only serial profiles match, comparing the URI host to the port name case-insensitively, so
    /// host "com3" matches port "COM3".
    /// </summary>
    public bool MatchesUri(Uri uri) => Profile is SerialProfile sp && string.Equals(uri.Host, sp.PortName, StringComparison.OrdinalIgnoreCase);

    public void Dispose()
    {
        // IsAvailable is cleared before the underlying profile is disposed.
        IsAvailable = false;
        Profile!.Dispose();
    }
}
