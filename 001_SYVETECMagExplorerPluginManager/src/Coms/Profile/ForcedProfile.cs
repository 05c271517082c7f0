/*
 * A drive profile built directly from a URI, factory and ComProfile. It is always available,
 * hidden and claimed as Forced. Confirming returns itself, it reports placeholder versions, and it
 * matches only a URI equal to SourceUri.
 */
using System;

using SYVETEC.MagExplorer.PluginManager.Models.DriveModel;
using PluginManager.Coms.Profile;

namespace SYVETEC.MagExplorer.PluginManager.Coms.Profile;

public readonly record struct ForcedProfile(Uri SourceUri, Models.DriveModel.DriveModel.IDriveFactory DriveFactory, ComProfile Profile) : IDriveProfile
{
    bool IDriveProfile.IsAvailable => true;
    public IDriveProfile.Claim ClaimResult => IDriveProfile.Claim.Forced;

    public ValueTask<IDriveProfile> ConfirmClaimAsync(CancellationToken ct = default)
        => ValueTask.FromResult((IDriveProfile)this);

    public string ProductVersion => "0000.00";
    public string FirmwareVersion => "0000.00";
    public bool Hidden => true;
    public void Dispose()
    {
    }

    public bool MatchesUri(Uri uri)
        => SourceUri.Equals(uri);
}
