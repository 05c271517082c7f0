using System;
using System.Threading;
using System.Threading.Tasks;

namespace SYVETEC.MagExplorer.Utilities.Utilities;

/// <summary>
/// Provides an extension for a <see cref="SemaphoreSlim"/> that supports "fake-synced" locking.
/// </summary>
public static class SemaphoreSlimMethodLockExtension
{
    /// <summary>
    /// Waits to enter the semaphore asynchronously and returns an object to use with <code>using</code>-statements for "fake-synced" locking.
    /// </summary>
    public static async Task<SemaphoreSlimMethodLock> MethodLockAsync(this SemaphoreSlim semaphoreSlim)
    {
        // The slot is taken before the struct exists, so each dispose of the returned lock
        // releases one slot. Disposing two copies of the same lock releases twice.
        await semaphoreSlim.WaitAsync();
        return new SemaphoreSlimMethodLock(semaphoreSlim);
    }
}

/// <summary>
/// Represents a "fake-synced" lock.
/// </summary>
public readonly struct SemaphoreSlimMethodLock : IDisposable, IAsyncDisposable
{
    private readonly SemaphoreSlim semaphore;

    internal SemaphoreSlimMethodLock(SemaphoreSlim semaphore)
    {
        this.semaphore = semaphore;
    }

    /// <summary>
    /// Releases the lock synchronously.
    /// </summary>
    public void Dispose() => semaphore.Release();
    /// <summary>
    /// Release is synchronous, so the async path completes immediately.
    /// </summary>
    public ValueTask DisposeAsync()
    {
        Dispose();
        return ValueTask.CompletedTask;
    }
}
