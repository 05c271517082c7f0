/*
 * Exposes an ObservableCollection as a read-only list and forwards its change events with this
 * view as the sender. Each subscription wraps the caller's handler in a new delegate and attaches
 * that wrapper to the collection. The wrapper is recorded in a dictionary keyed by the caller's
 * handler, so unsubscribing can find it and detach it. Indexing, Count and enumeration go straight
 * to the wrapped collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace SYVETEC.MagExplorer.Utilities.Utilities;

/// <summary>
/// Represents a read-only view over an <see cref="ObservableCollection{T}"/>.
/// Events are propagated.
/// </summary>
public class ReadOnlyObservableList<T> : INotifyCollectionChanged, IReadOnlyCollection<T>, IReadOnlyList<T>, INotifyPropertyChanged
{
    public ReadOnlyObservableList(ObservableCollection<T> oc)
    {
        this.oc = oc;
        changeHandlers = [];
        propertyChangeHandlers = [];
    }

    private NotifyCollectionChangedEventHandler CollectionChangedHandler(NotifyCollectionChangedEventHandler ncceh)
    {
        return new((sender, e) =>
        {
            ncceh.Invoke(this, e);
        });
    }
    private PropertyChangedEventHandler PropertyChangedHandler(PropertyChangedEventHandler pceh)
    {
        return new((sender, e) =>
        {
            pceh.Invoke(this, e);
        });
    }

    event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
    {
        add
        {
            if (value == null) return;
            var hand = PropertyChangedHandler(value);
            // Subscribing the same handler twice chains a second wrapper onto the stored one, so
            // the entry holds w1+w2 and both fire.
            propertyChangeHandlers[value] = propertyChangeHandlers.TryGetValue(value, out var prev) ? prev + hand : hand;
            ((INotifyPropertyChanged)oc).PropertyChanged += hand;
        }
        remove
        {
            if (value == null) return;
            if (propertyChangeHandlers.TryGetValue(value, out var hand))
            {
                // Detaches only the most recently added wrapper: with w1+w2 stored, w2 leaves the
                // collection and w1 stays in the entry. The entry is removed once nothing is left,
                // and handlers that were never added are ignored.
                var last = (PropertyChangedEventHandler)hand.GetInvocationList()[^1];
                ((INotifyPropertyChanged)oc).PropertyChanged -= last;
                var rest = hand - last;
                if (rest == null) propertyChangeHandlers.Remove(value); else propertyChangeHandlers[value] = rest;
            }
        }
    }

    private readonly ObservableCollection<T> oc;
    private readonly Dictionary<NotifyCollectionChangedEventHandler, NotifyCollectionChangedEventHandler> changeHandlers;
    private readonly Dictionary<PropertyChangedEventHandler, PropertyChangedEventHandler> propertyChangeHandlers;
    public int Count => oc.Count;

    event NotifyCollectionChangedEventHandler INotifyCollectionChanged.CollectionChanged
    {
        add
        {
            if (value == null) return;
            var hand = CollectionChangedHandler(value);
            // Same bookkeeping as the PropertyChanged accessors: one wrapper per subscription,
            // chained per handler.
            changeHandlers[value] = changeHandlers.TryGetValue(value, out var prev) ? prev + hand : hand;
            oc.CollectionChanged += hand;
        }
        remove
        {
            if (value == null) return;
            if (changeHandlers.TryGetValue(value, out var hand))
            {
                var last = (NotifyCollectionChangedEventHandler)hand.GetInvocationList()[^1];
                oc.CollectionChanged -= last;
                var rest = hand - last;
                if (rest == null) changeHandlers.Remove(value); else changeHandlers[value] = rest;
            }
        }
    }

    public T this[int index] => oc[index];

    public IEnumerator<T> GetEnumerator()
    {
        return oc.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return oc.GetEnumerator();
    }
}
