/*
 * Declares how drive profiles are obtained: a list of current profiles, a profile built from a URI
 * with an optional factory Guid, and claims made from com profiles one at a time or as an async
 * stream.
 */
using PluginManager.Coms.Profile;

namespace SYVETEC.MagExplorer.PluginManager
{
    using global::PluginManager.Coms.Profile;

    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Security;
    using System.Threading;
    using System.Threading.Tasks;

    using SYVETEC.MagExplorer.PluginManager.Coms.Profile;
    using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
    using SYVETEC.MagExplorer.Utilities.Utilities;

    public interface IProfileManager
    {
        IList<IDriveProfile> ProfileList { get; }

        ValueTask<IDriveProfile> FromUri(Uri uri, Guid? driveFactory = default);

        /// <summary>
        /// SerialWatcher awaits this for each detected port and passes the returned claim on to the
        /// com profile service.
        /// </summary>
        ValueTask<IDriveProfile> GetClaim(ComProfile profile, CancellationToken token = default);

        IAsyncEnumerable<IDriveProfile> GetClaims(IAsyncEnumerable<ComProfile> comProfiles, CancellationToken cancellationToken = default);
    }
}
