/*
 * Lets a communication service hand out subscription objects and track them without keeping them
 * alive. Subscribe builds a subscription through the derived InstantiateSubscription, routes its
 * dispose event to Unsubscribe, records it under its own key and then raises the subscriber-count
 * event. Disposing the subscription removes it and raises the count event again. Failures reach
 * listeners through NotifyFailure and ErrorNotification.
 */
using System.Collections;
using System.Runtime.CompilerServices;

namespace SYVETEC.MagExplorer.PluginManager.Coms;

public abstract class ComService
{
    public bool IsServiceRunning { get; protected set; }

    protected internal abstract Task StartService(ComWrapper com, CancellationToken cancellation);

    protected async Task NotifyFailure(Exception e)
    {
        // With no handler attached the invocation yields null and nothing is awaited.
        var awaitable = ErrorNotification?.Invoke(e);

        if (awaitable != null) 
            await awaitable.ConfigureAwait(false);
    }

    public event Func<Exception, Task>? ErrorNotification;

    internal event Func<ComService, SubscriptionCountChange, Task>? SubscriberCountEvent;

    private protected async Task SubscriberCountChange(SubscriptionCountChange change)
    {
        var awaitable = SubscriberCountEvent?.Invoke(this, change);

        if (awaitable != null)
            await awaitable;
    }
}

public abstract class ComService<T> : ComService where T : ComServiceSubscription
{
    /// <summary>
    /// Each entry is keyed by the subscription's own key object and holds only a weak reference, so
    /// the table never keeps a subscription alive; Subscriptions skips targets already collected.
    /// </summary>
    private readonly ConditionalWeakTable<object, WeakReference<T>> subscriptions = new();

    protected abstract T InstantiateSubscription();

    protected IEnumerable<T> Subscriptions()
    {
        foreach (var (_, TSubscription) in subscriptions)
        {
            if (TSubscription.TryGetTarget(out var sub))
            {
                yield return sub;
            }
        }
    }
        
    public async Task<T> Subscribe()
    {
        var instance = InstantiateSubscription();
        instance.OnDispose += Unsubscribe;
        instance.ParentService = this;
        subscriptions.Add(instance.SubscriptionKey, new(instance));

        // The derived hook runs before listeners hear of the new subscriber.
        await SubscriptionAdded(instance);

        await SubscriberCountChange(SubscriptionCountChange.Subscribed);

        return instance;
    }

    internal Task Unsubscribe(object subscriptionKey)
    {
        subscriptions.Remove(subscriptionKey);
        return SubscriberCountChange(SubscriptionCountChange.Unsubscribed);
    }
        
        
    /// <summary>
    /// This function is called for each subscription object as it is
    /// initialized.
    /// </summary>
    /// <param name="subscription">The newly added subscription.</param>
    protected virtual ValueTask SubscriptionAdded(T subscription)
    {
        return ValueTask.CompletedTask;
    }
}

public abstract class ComServiceSubscription : IAsyncDisposable
{
    private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

    internal object                     SubscriptionKey = new object();
    protected internal ComService ParentService { get; internal set; } = null!;
    private            uint             isDisposed;

    internal event Func<object, Task>? OnDispose;

    public async ValueTask DisposeAsync()
    {
        GC.SuppressFinalize(this);

        // Only the first call swaps 0 to 1 and goes on; later calls return without raising
        // OnDispose or running cleanup again.
        if (Interlocked.Exchange(ref isDisposed, 1) == 0)
        {
            // The parent service drops the entry and reports the count change before the derived
            // cleanup in DisposeAsync(bool) runs.
            var awaitable = OnDispose?.Invoke(SubscriptionKey);

            if (awaitable != null)
                await awaitable.ConfigureAwait(false);

            await DisposeAsync(true);
        }
    }

    protected virtual ValueTask DisposeAsync(bool disposing)
    {
        return ValueTask.CompletedTask;
    }

}
