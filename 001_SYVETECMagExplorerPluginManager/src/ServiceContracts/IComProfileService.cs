/*
 * Owns the observable list of drive profiles and adds or removes them singly, in batches, or by
 * predicate. SerialWatcher feeds AddRange from a channel during the initial scan, calls AddProfile
 * on device events, and removes profiles with a DeviceID predicate.
 */
namespace SYVETEC.MagExplorer.PluginManager.ServiceContracts
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Threading;
    using System.Threading.Tasks;

    using SYVETEC.MagExplorer.PluginManager.Coms.Profile;
    using SYVETEC.MagExplorer.PluginManager.Coms.Profile.PortWatchers;

    using Microsoft.Extensions.Hosting;

    public interface IComProfileService
    {
        ObservableCollection<IDriveProfile> ProfileList { get; }

        Task AddProfile(IDriveProfile profile);

        Task AddRange(IEnumerable<IDriveProfile> profiles, CancellationToken cancellationToken = default);

        /// <summary>
        /// Takes an async stream, so profiles can be added while they are still being produced.
        /// </summary>
        Task AddRange(IAsyncEnumerable<IDriveProfile> profiles, CancellationToken cancellationToken = default);

        Task RemoveProfile(IDriveProfile profile);

        Task RemoveProfile(Func<IDriveProfile, bool> profileSerach, bool quickExit = true);
    }
}
