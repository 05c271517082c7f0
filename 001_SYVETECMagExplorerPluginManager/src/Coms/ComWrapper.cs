/*
 * Base for a stream connection that serialises request-response exchanges. Each WriteRead takes
 * WriteReadLock, waits out the throttle interval and runs the OnWriteRead hook. It then runs the
 * caller's exchange on the thread pool, followed by AfterWriteRead. Subclasses supply connecting,
 * the stream and disposal.
 */
using System.Diagnostics;
using SYVETEC.MagExplorer.PluginManager.Coms.Profile;
using SYVETEC.MagExplorer.PluginManager.Utilities;
using SYVETEC.MagExplorer.Utilities.Utilities;
using NLog;
using PluginManager.Coms.Profile;

namespace SYVETEC.MagExplorer.PluginManager.Coms;

public abstract class ComWrapper : IAsyncDisposable
{
    protected readonly SemaphoreSlim WriteReadLock = new(1, 1);
    /// <summary>
    /// Measures the time since the previous exchange passed Throttle.
    /// </summary>
    private readonly Stopwatch ThrottleStopwatch = new();

    public abstract event EventHandler OnDisconnect;
    public abstract bool IsConnected { get; }
    public abstract ComProfile ComProfile { get; }
    public abstract ValueTask<bool> Connect(CancellationToken cancellation = default);
    public abstract void Disconnect();
    protected abstract Stream? Stream { get; }
    protected abstract ValueTask DisposeAsync(bool Disposing);
    public virtual TimeSpan MessageThrottle => TimeSpan.Zero;

    /// <summary>
    /// A result equal to R's default (null, 0, false) counts as failure and throws
    /// CommunicationFailureException, which also covers a null Stream. Task.Run gets the token, but
    /// it does not stop the delegate once it has started.
    /// </summary>
    public virtual async Task<R> WriteRead<R>(Func<Stream, R> WriteRead, CancellationToken cancellation)
    {
        R result = default!;
        await WriteReadLock.WaitAsync(cancellation).AllowContextSwitch();
        try
        {
            await Throttle().AllowContextSwitch();
            await OnWriteRead(cancellation).AllowContextSwitch();
            if (Stream is { } stream)
                result = await Task.Run(() => WriteRead(stream), cancellation).AllowContextSwitch();
            await AfterWriteRead(cancellation).AllowContextSwitch();
        }
        finally
        {
            WriteReadLock.Release();
        }

        if (EqualityComparer<R>.Default.Equals(result, default!))
            throw new Utilities.TaskTracker.CommunicationFailureException();
        
        return result;
    }

    protected virtual ValueTask OnWriteRead(CancellationToken cancellation)
        => ValueTask.CompletedTask;

    protected virtual ValueTask AfterWriteRead(CancellationToken cancellation)
        => ValueTask.CompletedTask;

    /// <summary>
    /// Example: with a 100 ms throttle and 30 ms elapsed, this waits 70 ms and restarts the
    /// stopwatch. The first call only starts the stopwatch, and a zero throttle disables waiting.
    /// </summary>
    protected async ValueTask Throttle()
    {
        if (MessageThrottle.Equals(TimeSpan.Zero))
            return;

        if (!ThrottleStopwatch.IsRunning)
        {
            ThrottleStopwatch.Start();
            return;
        }

        var wait = MessageThrottle - ThrottleStopwatch.Elapsed;
        if (wait > TimeSpan.Zero)
            await Task.Delay(wait).AllowContextSwitch();
        
        ThrottleStopwatch.Restart();
    }
    
    /// <summary>
    /// Suppresses finalization and defers the actual release to the subclass's DisposeAsync(true).
    /// </summary>
    public ValueTask DisposeAsync()
    {
        GC.SuppressFinalize(this);
        return DisposeAsync(true);
    }
}
