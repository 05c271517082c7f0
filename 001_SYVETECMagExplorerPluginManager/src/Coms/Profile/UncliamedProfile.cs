/*
 * A hidden placeholder profile with the Unclaimed result and empty version strings. It never
 * matches any URI, and confirming a claim returns the same instance.
 */
using System;

using SYVETEC.MagExplorer.PluginManager.Models.DriveModel;
using PluginManager.Coms.Profile;

namespace SYVETEC.MagExplorer.PluginManager.Coms.Profile;

public class UncliamedProfile : IDriveProfile
{
    public required ComProfile Profile { get; init; }
    public required Models.DriveModel.DriveModel.IDriveFactory DriveFactory { get; init; }
    public string ProductVersion => "";
    public string FirmwareVersion => "";
    public bool Hidden => true;

    public IDriveProfile.Claim ClaimResult => IDriveProfile.Claim.Unclaimed;

    /// <summary>
    /// No member sets this to true; it starts false and Dispose sets it false.
    /// </summary>
    public bool IsAvailable { get; private set; }


    public ValueTask<IDriveProfile> ConfirmClaimAsync(CancellationToken ct)
        => ValueTask.FromResult((IDriveProfile)this);

    public void Dispose()
        => IsAvailable = false;

    public bool MatchesUri(Uri uri)
        => false;
}
