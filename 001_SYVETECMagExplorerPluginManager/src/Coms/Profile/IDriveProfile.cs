/*
 * Describes a candidate drive: how strongly it claims a connection, its ComProfile and factory,
 * version strings and URI matching.
 */
using System;

using SYVETEC.MagExplorer.PluginManager.Models.DriveModel;
using PluginManager.Coms.Profile;

namespace SYVETEC.MagExplorer.PluginManager.Coms.Profile;

public interface IDriveProfile : IDisposable
{
    /// <summary>
    /// Unless overridden, a claim never expires.
    /// </summary>
    TimeSpan ClaimLease => TimeSpan.MaxValue;

    bool IsAvailable { get;  }

    Claim ClaimResult { get; }
    ValueTask<IDriveProfile> ConfirmClaimAsync(CancellationToken token = default);

    ComProfile Profile { get; }
    Models.DriveModel.DriveModel.IDriveFactory DriveFactory { get; }

    string ProductVersion { get; }
    string FirmwareVersion { get; }
    bool Hidden { get; }

    bool MatchesUri(Uri uri);
    
    /// <summary>
    /// Numeric values are Unclaimed -1, RequiresCom 0, Claim 1 and Forced 2.
    /// </summary>
    enum Claim
    {
        Unclaimed = -1,
        RequiresCom = 0,
        Claim,
        Forced
    }
}
