/*
 * Shares one ComWrapper connection among concurrent tasks. A count of current users is kept under
 * ComWrapperSemaphore, and the connection is closed when the last user finishes. An exclusive
 * request cancels the shared token and waits, up to a timeout, for running tasks to drain. It then
 * runs its own task, renews the token and restarts stopped services. Background ComService
 * instances, one per type, start and stop with their subscriber count and run as ordinary shared
 * tasks, so exclusive requests interrupt them too.
 */
using System.Collections.Concurrent;
using SYVETEC.MagExplorer.PluginManager.Coms.Profile;
using SYVETEC.MagExplorer.PluginManager.Utilities;
using NLog;
using PluginManager.Coms.Profile;
using PluginManager.Utilities;

namespace SYVETEC.MagExplorer.PluginManager.Coms;

class ComTaskManager
{
    private static readonly Logger logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Holds one handle per concrete service type, keyed by the instance's runtime type. It is
    /// guarded by TaskDictionaryLock, not by ComWrapperSemaphore.
    /// </summary>
    private readonly Dictionary<Type, ServiceHandle> TaskDictionary = new();

    private readonly SemaphoreSlim TaskDictionaryLock = new(1);

    /// <summary>
    /// Shared by every normal task through linked tokens. Once an exclusive request cancels it,
    /// GetCom rejects new work until RunExclusiveTask replaces it after the exclusive task
    /// finishes.
    /// </summary>
    private CancellationTokenSource TaskCanceller = new();
    /// <summary>
    /// Guards Com, taskCount and CancellationTask, so connecting, counting and cleanup never
    /// interleave.
    /// </summary>
    private readonly SemaphoreSlim ComWrapperSemaphore = new(1);

    public bool ConnectionActive => Com != null;

    public bool IsExclusionRequested = false;


    /// <summary>
    /// The number of callers currently holding Com. It is raised by GetCom and GetComExclusive and
    /// lowered by CleanupTask. At zero the connection is closed, or a waiting exclusive request is
    /// released.
    /// </summary>
    public uint taskCount = 0;

    public ComWrapper? Com;
    /// <summary>
    /// Non-null only while CancelAllTasks waits for running tasks to drain. While it is set, the
    /// last CleanupTask completes it instead of disconnecting.
    /// </summary>
    private TaskCompletionSource? CancellationTask;

    /// <summary>
    /// The token is cancelled under the semaphore, but the wait happens outside it, because
    /// CleanupTask needs the semaphore to count tasks down. If the timeout passes, this only logs
    /// and returns, so the exclusive task may run while others still hold Com.
    /// </summary>
    private async Task CancelAllTasks(TimeSpan timeout)
    {
        await ComWrapperSemaphore.WaitAsync();
        try
        {
            TaskCanceller.Cancel();

            // With no running tasks there is nothing to wait for, and CancellationTask stays null.
            if (taskCount == 0)
                return;

            CancellationTask = new TaskCompletionSource();

        }
        finally { ComWrapperSemaphore.Release(); }


        try
        {
            await CancellationTask.Task.WaitAsync(timeout);
        }
        catch (TimeoutException)
        {
            logger.Warn($"{taskCount} Tasks did not properly cancel when requested");
        }

        CancellationTask = null;
    }

    /// <summary>
    /// Counts itself in taskCount so that its own CleanupTask balances it. The connection is then
    /// closed afterwards unless another task holds it.
    /// </summary>
    private async Task<ComWrapper> GetComExclusive(ComProfile profile, TimeSpan timeout)
    {
        await CancelAllTasks(timeout).ConfigureAwait(false);
        await ComWrapperSemaphore.WaitAsync().ConfigureAwait(false);
        try
        {
            if (Com == null || !Com.IsConnected)
                Com = await profile.GetConnection();

            taskCount += 1;
            return Com;
        }
        finally { ComWrapperSemaphore.Release(); }
    }

    /// <summary>
    /// The returned token is linked, so the task stops when either the caller cancels or an
    /// exclusive request cancels TaskCanceller.
    /// </summary>
    private async Task<(ComWrapper com, CancellationToken)> GetCom(ComProfile profile, CancellationToken token)
    {
        await ComWrapperSemaphore.WaitAsync(token);
        try
        {
            // Checked after taking the semaphore; throwing here still releases it below.
            TaskCanceller.Token.ThrowIfCancellationRequested();
            token.ThrowIfCancellationRequested();
            if (Com == null || !Com.IsConnected)
                Com = await profile.GetConnection(token);

            taskCount += 1;

            return (Com, CancellationTokenSource.CreateLinkedTokenSource(TaskCanceller.Token, token).Token);
        }
        finally { ComWrapperSemaphore.Release(); }
    }

    /// <summary>
    /// Example: with two tasks running, the count goes from 2 to 1 and nothing else happens. When
    /// it goes from 1 to 0, the connection is disconnected, or a pending exclusive request is
    /// woken.
    /// </summary>
    private async Task CleanupTask()
    {
        await ComWrapperSemaphore.WaitAsync();
        try
        {
            if (Com == null)
                return;

            taskCount -= 1;
            if (taskCount == 0)
            {

                if (CancellationTask != null)
                    CancellationTask.SetResult();
                else
                    Com.Disconnect();
            }
        }
        finally { ComWrapperSemaphore.Release(); }
    }
    
    
    
    
    /// <summary>
    /// Cleanup runs in finally, so the count drops even when the task throws or is cancelled. If
    /// GetCom itself throws, no cleanup runs, because it threw before incrementing.
    /// </summary>
    public async Task RunComTask(ComProfile profile, Func<ComWrapper, CancellationToken, Task> task, CancellationToken token)
    {
        var (com, cancellation) = await GetCom(profile, token).ConfigureAwait(false);
        try
        {
            await task(com, cancellation).ConfigureAwait(false);
        }
        finally
        {
            await CleanupTask().ConfigureAwait(false);
        }
    }
    
    
    public async Task<T> RunComTask<T>(ComProfile profile, Func<ComWrapper, CancellationToken, Task<T>> task, CancellationToken token)
    {
        var (com, cancellation) = await GetCom(profile, token).ConfigureAwait(false);
        try
        {
            return await task(com, cancellation).ConfigureAwait(false);
        }
        finally
        {
            await CleanupTask().ConfigureAwait(false);
        }
    }


    /// <summary>
    /// A timeout of -1 ms makes CancelAllTasks wait indefinitely for running tasks to finish.
    /// </summary>
    public Task RunExclusiveTask(ComProfile profile, Func<ComWrapper, Task> task)
        => RunExclusiveTask(profile, task, TimeSpan.FromMilliseconds(-1));

    public async Task RunExclusiveTask(ComProfile profile, Func<ComWrapper, Task> task, TimeSpan timeout)
    {
        var com = await GetComExclusive(profile, timeout).ConfigureAwait(false);
        try
        {
            await task(com).ConfigureAwait(false);
        }
        finally
        {
            await CleanupTask().ConfigureAwait(false);
            
            //Service Logic
            if (!profile.Disposed)
            {
                // Runs after cleanup. The fresh source lets GetCom accept work again, and services
                // cancelled by the exclusive request are started again.
                TaskCanceller = new();
                await RestartCancelledServices();
            }
        }
    }

    public Task<T> RunExclusiveTask<T>(ComProfile profile, Func<ComWrapper, Task<T>> task)
        => RunExclusiveTask(profile, task, TimeSpan.FromMilliseconds(-1));

    public async Task<T> RunExclusiveTask<T>(ComProfile profile, Func<ComWrapper, Task<T>> task, TimeSpan timeout)
    {
        var com = await GetComExclusive(profile, timeout).ConfigureAwait(false);
        try
        {
            return await task(com).ConfigureAwait(false);
        }

        finally
        {
            await CleanupTask().ConfigureAwait(false);
            //Service Logic
            if (!profile.Disposed)
            {
                TaskCanceller = new();
                await RestartCancelledServices();
            }
        }
    }




    /// <summary>
    /// Tracks one service's subscriber count, its running task and the token that stops that task.
    /// </summary>
    private class ServiceHandle
    {
        public required ComService ComService { get; init; }
        public required ComProfile ComProfile { get; init; }
        public uint SubscriberCount { get; set; } = 0;
        public Task ServiceTask { get; set; } = Task.CompletedTask;
        public CancellationTokenSource ServiceToken { get; set; } = new();
    }


    /// <summary>
    /// Repeated calls with the same T return the same instance. The profile is stored only when the
    /// handle is first created.
    /// </summary>
    public async Task<T> GetComService<T>(ComProfile profile) where T : ComService, new()
    {
        await TaskDictionaryLock.WaitAsync().ConfigureAwait(false);
        try
        {
            if(!TaskDictionary.GetOrPut(typeof(T), out var handle, () => new ServiceHandle { ComService = new T(), ComProfile = profile }))
                handle.ComService.SubscriberCountEvent += Service_SubscriberCountEvent;

            return (T)handle.ComService;
        }
        finally
        {
            TaskDictionaryLock.Release();
        }
    }

    public async Task<T> GetComService<T>(ComProfile profile, Func<T> constructor) where T : ComService
    {
        await TaskDictionaryLock.WaitAsync().ConfigureAwait(false);
        try
        {
            if (!TaskDictionary.GetOrPut(typeof(T), out var handle, () => new ServiceHandle { ComService = constructor(), ComProfile = profile }))
                handle.ComService.SubscriberCountEvent += Service_SubscriberCountEvent;

            return (T)handle.ComService;
        }
        finally
        {
            TaskDictionaryLock.Release();
        }
    }

    /// <summary>
    /// Runs under TaskDictionaryLock. Example: a subscription taking the count from 0 to 1 starts
    /// the service. An unsubscription taking it from 1 to 0 cancels the service and awaits it, so
    /// it has stopped before the lock is released.
    /// </summary>
    private async Task Service_SubscriberCountEvent(ComService service, SubscriptionCountChange countChange)
    {
        await TaskDictionaryLock.WaitAsync();
        try
        {
            var handle = TaskDictionary[service.GetType()];
            switch (countChange)
            {
                case SubscriptionCountChange.Subscribed:
                    handle.SubscriberCount++;
                    break;

                case SubscriptionCountChange.Unsubscribed:
                    handle.SubscriberCount--;
                    break;
                default:
                    throw new ArgumentException("Invalid Count Change for subscriber", nameof(countChange));
            }

            //Cancel Service
            if (handle is { SubscriberCount: 0, ServiceToken.IsCancellationRequested: false })
            {
                handle.ServiceToken.Cancel();
                //Should in and of itself not throw caller
                try
                {
                    // Cancellation is the expected outcome here; any other exception still
                    // propagates to the caller.
                    await handle.ServiceTask;
                }
                catch (OperationCanceledException)
                {
                }
            }

            //Start Service
            if (handle.SubscriberCount > 0 && !service.IsServiceRunning)
            {
                handle.ServiceToken = new();
                // Started through RunComTask so it shares the connection count and is cancelled by
                // exclusive requests. It is not awaited, and the task is kept so a later cancel
                // can await it.
                handle.ServiceTask = RunComTask(handle.ComProfile, service.StartService, handle.ServiceToken.Token);
            }

        }
        finally
        {
            TaskDictionaryLock.Release();
        }
    }

    /// <summary>
    /// Restarts every service that still has subscribers but is not running, for example services
    /// stopped when an exclusive request cancelled TaskCanceller.
    /// </summary>
    private async Task RestartCancelledServices()
    {
        await TaskDictionaryLock.WaitAsync().ConfigureAwait(false);
        try
        {

            foreach (var handle in TaskDictionary.Values)
            {
                if (handle.SubscriberCount <= 0 || handle.ComService.IsServiceRunning) continue;
                handle.ServiceToken = new();
                handle.ServiceTask = RunComTask(handle.ComProfile, handle.ComService.StartService, handle.ServiceToken.Token);
            }
        }
        finally { TaskDictionaryLock.Release(); }
    }

}
