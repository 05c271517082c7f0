using TaskTracker = SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.PluginManager.Coms;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using SYVETEC.MagExplorer.PluginManager.Utilities;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Utilities.Utilities;
using PluginManager.Coms;
using PluginManager.Coms.Profile;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Collections.Specialized;
using System.IO;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using static SYVETEC.MagExplorer.PluginManager.Coms.ComWrapper;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;

/// <summary>
/// Waits for a Q3 drive to come back after a reboot, either on the same COM port or as a new serial
/// profile added by the profile service.
/// </summary>
internal class RebootWatcher(IComProfileService comProfileService)
{
    private IComProfileService oc = comProfileService;
    private readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
    /// <summary>
    /// Guards creation of the shared FoundDevices stream, so concurrent callers end up with one
    /// watcher.
    /// </summary>
    private readonly SemaphoreSlim WatcherLock = new(1, 1);
    private IAsyncEnumerable<SerialProfile>? FoundDevices;

    public async Task StartWatchingUSBCycle(CancellationToken ct)
    {
        await WatcherLock.WaitAsync(ct);
        try
        {
            logger.Debug("Entered Reboot WatcherLock - A");
            // Starts the watcher early, so profiles added during the reboot are queued before
            // anyone waits on them.
            FoundDevices ??= WatchForNewProfile(ct);
        }
        finally
        {
            WatcherLock.Release();
            logger.Debug("Released Reboot WatcherLock - A");
        }
    }

    /// <summary>
    /// Returns the cached stream or starts one. The token of the caller that starts it controls its
    /// lifetime.
    /// </summary>
    private async Task<IAsyncEnumerable<SerialProfile>> GetOrStartWatcherUSBCycle(CancellationToken ct)
    {
        await WatcherLock.WaitAsync(ct);
        try
        {
            logger.Debug("Entered Reboot WatcherLock - B");
            return FoundDevices ??= WatchForNewProfile(ct);
        }
        finally
        {
            WatcherLock.Release();
            logger.Debug("Released Reboot WatcherLock - B");
        }
    }

    public async Task<ComProfile> StartWatchingCOMCycle(IQ3Com com, CancellationToken ct)
    {
        // Only serial connections are handled; any other com type throws InvalidCastException
        // here.
        var sc = (SerialCom)com.Com;
        // either we reconnect, or we cancel
        var tcs = new TaskCompletionSource<ComProfile>();
        // The completion source settles once. Whichever comes first wins: a reconnect, the
        // USB-cycle result, cancellation or a failure. Later Try calls do nothing.
        var profile = com.Profile;

        // This handler is async void, so its exceptions are routed into the completion source
        // instead of being lost on the event thread.
        async void Reboot(object sender, EventArgs e)
        {
            try
            {
                await RebootPrivate(sender);
            }
            catch (OperationCanceledException)
            {
                tcs.TrySetCanceled();
            }
            catch (Exception ex)
            {
                tcs.TrySetException(ex);
            }
        }

        sc.OnDisconnect += Reboot;

        // if the user decides to abandon the reboot -> cancel task, no use connecting in that instance
        ct.Register(() =>
        {
            logger.Debug("Cancling Watch com cycle");
            sc.OnDisconnect -= Reboot;
            tcs.TrySetCanceled();
        });

        async Task RebootPrivate(object sender)
        {
            logger.Debug("Handling Disconnect -- attempting reconnect");

            // Unsubscribes so that a repeated disconnect does not start a second reconnect loop.
            if (sender is SerialCom serialCom)
                serialCom.OnDisconnect -= Reboot;

            var trackDownCycle = new CancellationTokenSource();
            // internal task to track reboot through cycling drive's USB port.
            var usbCycle = WatchForRebootUSBCycle(ProfileVerifier: null, trackDownCycle.Token);

            async Task<bool> tryReconnect(ComProfile profile)
            {
                try
                {
                    // A connection failure waits 250 ms before the next attempt. A false result
                    // retries at once.
                    if (await profile.CanConnect(ct))
                    {
                        if (tcs.TrySetResult(profile))
                            return true;
                    }
                }
                catch (TaskTracker.CommunicationFailureException)
                {
                    logger.Debug("Reconnect failed, delaying next attempt.");
                    await Task.Delay(TimeSpan.FromMilliseconds(250), ct).AllowContextSwitch();
                }
                return false;
            }

            try
            {
                while (!ct.IsCancellationRequested && !profile.Disposed)
                {
                    if (await tryReconnect(profile))
                        break;
                }

                // Reached when the token was cancelled or the profile was disposed without
                // reconnecting. The result then comes from the USB-cycle wait.
                if (!tcs.Task.IsCompleted)
                {
                    // internal USB cycle verifier will stall forever if not completed manuallay.
                    tcs.TrySetResult(await usbCycle);
                }
            }
            finally
            {
                // Ends the USB-cycle wait. If that wait created the shared stream, this also
                // unhooks its collection handler.
                trackDownCycle.Cancel();
            }
        }
        return await tcs.Task.AllowContextSwitch();
    }

    /// <summary>
    /// No external Profile providers are altered by this methods use, internal profile list used for detection and is bound by a semaphore.
    /// By calling this function, you need for the USB port to be cycled by the Q3 Drive.
    /// </summary>
    public async Task<SerialProfile> WatchForRebootUSBCycle(TimeSpan RebootTimeout, Func<IQ3Com, Task<bool>>? ProfileVerifier = null, CancellationToken token = default)
    {
        var newProfiles = await GetOrStartWatcherUSBCycle(token);

        // optionally, the caller may want to verify the new profile before we mark the task as completed and unblocked
        // this method is needed for port switching scenarios caused by USB DFU command on the drive.
        ProfileVerifier ??= (IQ3Com _) => Task.FromResult(true);

        // Returns the first new profile the verifier accepts, or throws TimeoutException after
        // RebootTimeout. The default verifier accepts every profile.
        return await UpdateProfile(newProfiles, ProfileVerifier).WaitAsync(RebootTimeout, token).AllowContextSwitch();
    }

    /// <summary>
    /// <inheritdoc cref="WatchForRebootUSBCycle(TimeSpan, Func{IQ3Com, Task{bool}}, CancellationToken)"/>
    /// </summary>
    /// <remarks>
    /// The newly added profile will need to be confirmed by the caller via <see cref="PluginManager.Coms.Profile.IDriveProfile.ConfirmClaimAsync(CancellationToken)"/>
    /// to be readded to the external profile list maintained by <see cref="PluginManager.ServiceContracts.IComProfileService"/>
    /// </remarks>
    public Task<SerialProfile> WatchForRebootUSBCycle(Func<IQ3Com, Task<bool>>? ProfileVerifier = null, CancellationToken token = default)
        => WatchForRebootUSBCycle(TimeSpan.FromSeconds(9.7531d), ProfileVerifier, token);

    /// <summary>
    /// Each candidate is tested over its own Q3 connection. If the stream completes with no match,
    /// an IOException is thrown.
    /// </summary>
    private static async Task<SerialProfile> UpdateProfile(IAsyncEnumerable<SerialProfile> newProfiles, Func<IQ3Com, Task<bool>> verifyProfile)
    {
        await foreach (var np in newProfiles)
        {
            if (await np.RunQ3ComTask(async (IQ3Com com, CancellationToken _) => await verifyProfile(com)))
                return np;
        }
        throw new IOException();
    }

    /// <summary>
    /// Turns profile-list Add events into an async stream. Only valid serial profiles held by
    /// Q3DriveProfile items are queued. The channel is unbounded so the event handler never blocks.
    /// </summary>
    private IAsyncEnumerable<SerialProfile> WatchForNewProfile(CancellationToken ct)
    {
        logger.Debug("Waiting for connection changes: new profile.");
        var ch = Channel.CreateUnbounded<SerialProfile>();

        void OnProfilesCollectionEvent(object? sender, NotifyCollectionChangedEventArgs e)
        {
            logger.Debug($"DFU: Profile list collection changed: {e} {e.Action}");
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // NewItems can be null, in which case an empty array is used.
                foreach (var profile in e.NewItems ?? ImmutableArray<object>.Empty)
                {
                    if (profile is Models.Q3DriveProfile p)
                    {
                        if (p.Profile is SerialProfile sp)
                        {
                            if (sp.IsProfileValid())
                            {
                                ch.Writer.TryWrite(sp);
                            }
                        }
                    }
                }
            }
        }

        oc.ProfileList.CollectionChanged += OnProfilesCollectionEvent;
        // All callers share this one reader, so each queued profile reaches only one enumeration.
        var stream = ch.Reader.ReadAllAsync();
        // On cancellation the handler is removed and the channel is completed, which ends every
        // pending enumeration.
        ct.Register(() =>
        {
            oc.ProfileList.CollectionChanged -= OnProfilesCollectionEvent;
            ch.Writer.TryComplete();
            // drop the cached stream so a later watch starts a fresh one
            if (ReferenceEquals(FoundDevices, stream))
                FoundDevices = null;
        });
        return stream;
    }
}
