/*
 * Implements two listener registries behind IEventPropagator: a shared one that does nothing, and
 * one that holds its listeners only weakly. The weak propagator keeps an immutable list of weak
 * references. The list is swapped under a lock, so Raise can walk a snapshot without locking. Each
 * delegate's lifetime is tied to its target object through a ConditionalWeakTable. Once the
 * finalizer has run, adds, removes and cleanups are ignored.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Runtime.CompilerServices;

namespace SYVETEC.MagExplorer.Utilities.Utilities.EventPropagation;

public class EventNonPropagator<T> : IEventPropagator<T> where T : Delegate
{
    /// <summary>
    /// Held weakly, so the shared instance can be collected when unused, and GetInstance then
    /// builds a fresh one.
    /// </summary>
    private static readonly WeakReference<EventNonPropagator<T>> instance = new(null);
    private EventNonPropagator() { }

    public static EventNonPropagator<T> GetInstance()
    {
        if (instance.TryGetTarget(out var evnProp))
            return evnProp;
        EventNonPropagator<T> evn = new();
        instance.SetTarget(evn);
        return evn;
    }

    public void AddListener(T listener) { }

    public void Raise(Action<T> action) { }

    public void RemoveListener(T listener) { }
}

public class WeakEventPropagator<T> : IEventPropagator<T> where T : Delegate
{
    private readonly object _listenersLock = new object(); 
    private volatile ImmutableList<WeakReference<T>> listeners = ImmutableList.Create<WeakReference<T>>();

    /// <summary>
    /// Keeps each delegate reachable for as long as its target lives; otherwise the weak reference
    /// could be the only reference to the delegate, which could then be collected at once.
    /// Delegates with no target are not stored here.
    /// </summary>
    private readonly ConditionalWeakTable<object, List<object>> _delegates = [];
    private volatile bool isFinalized = false;
    ~WeakEventPropagator()
    {
        lock (_listenersLock)
        {
            isFinalized = true;
        }
    }

    public void AddListener(T listener)
    {
        ArgumentNullException.ThrowIfNull(listener);
        lock (_listenersLock)
        {
            if (isFinalized) return;

            var wr = new WeakReference<T>(listener);
            listeners = listeners.Add(wr);

            object? target = listener.Target;
            if (target != null)
                _delegates.GetOrCreateValue(target).Add(listener);
        }
    }

    public void RemoveListener(T listener)
    {
        ArgumentNullException.ThrowIfNull(listener);
        if (isFinalized) return;
        lock (_listenersLock)
        {
            if (isFinalized) return;
            // Also prunes every dead reference and drops all entries equal to the listener, while
            // RemoveDelegateForListener drops only one stored copy.
            listeners = listeners.RemoveAll(s => !s.TryGetTarget(out T? wr) || listener.Equals(wr));
            RemoveDelegateForListener(listener);
        }
    }

    private void RemoveDelegateForListener(T listener)
    {
        object? target = listener.Target;
        if (target != null && _delegates.TryGetValue(target, out List<object>? dels))
        {
            dels.Remove(listener);
        }
    }

    public void Raise(Action<T> action)
    {
        // Iterates the list as it was when the loop began, so entries removed during the loop,
        // including dead ones removed here, do not disturb it.
        foreach (var item in listeners)
        {
            if (item.TryGetTarget(out var d))
                action.Invoke(d);
            else
                lock (_listenersLock) { listeners = listeners.Remove(item); }
        }
    }

    public void CleanListeners()
    {
        lock (_listenersLock)
        {
            if (isFinalized) return;
            listeners = [.. from x in listeners where x.TryGetTarget(out _) select x];
        }
    }
}
