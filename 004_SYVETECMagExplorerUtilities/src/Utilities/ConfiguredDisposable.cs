/*
 * Holds an IDisposable behind a reference count: GetItem raises the count, Release lowers it, and
 * when it returns to zero the item is disposed and marked so later GetItem calls throw. The
 * WithItem variants, sync and async, pair one GetItem with one Release around a callback. A
 * separate struct wraps an IAsyncDisposable so its disposal is awaited with a chosen context
 * setting.
 */
using System.Runtime.CompilerServices;

namespace SYVETEC.MagExplorer.Utilities.Utilities;

public readonly struct ConfiguredAsyncDisposableBox<T>(T Boxed, bool ContinueOnCapturedContext) where T : IAsyncDisposable
{
    private readonly T db = Boxed;

    private readonly bool dc = ContinueOnCapturedContext;

    public ConfiguredValueTaskAwaitable DisposeAsync() => db.DisposeAsync().ConfigureAwait(dc);
}

public abstract class DisposableReferenceHandle
{
    public static IDisposableReferenceHandle<T> New<T>(T item) where T : IDisposable =>
        new CountedDisposableHandle<T>(item);
}

internal class CountedDisposableHandle<T>(T item) : IDisposableReferenceHandle<T> where T : IDisposable
{
    static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

    private T? _item = item;
    /// <summary>
    /// Starts at zero, so the count covers only outstanding GetItem calls.
    /// </summary>
    private int RefCount;
    private bool isDisposed;

    public T GetItem()
    {
        Interlocked.Increment(ref RefCount);
        if (isDisposed)
            throw new ObjectDisposedException(_item!.GetType().Name);
        else
            return _item!;
    }

    public void Release()
    {
        var r = Interlocked.Decrement(ref RefCount);
        // A negative count means Release was called more often than GetItem.
        if (r < 0)
            throw new InvalidOperationException();
        if (r == 0)
        {
            isDisposed = true;
            _item!.Dispose();
        }
    }

    public R WithItem<R>(Func<T, R> action)
    {
        var itm = GetItem();
        try
        {
            return action(itm);
        }
        finally
        {
            Release();
        }
    }

    public void WithItem(Action<T> action)
    {
        var itm = GetItem();
        try
        {
            action(itm);
        }
        finally
        {
            Release();
        }
    }

    public async Task<R> WithItemAsync<R>(Func<T, Task<R>> action)
    {
        var itm = GetItem();
        // Release runs in finally after the awaited task completes, so the count stays raised for
        // the whole async callback, even if it throws.
        try
        {
            return await action(itm);
        }
        finally
        {
            Release();
        }
    }

    public async Task WithItemAsync(Func<T, Task> action)
    {
        var itm = GetItem();
        try
        {
            await action(itm);
        }
        finally
        {
            Release();
        }
    }

    ~CountedDisposableHandle()
    {
        // Only logs; a count still above zero at finalization means some GetItem had no matching
        // Release.
        if (RefCount > 0)
        {
            logger.Error($"Reference was not properly cleaned up prior to GC");
        }
    }
}
