/*
 * Defines the abstract row table that register views bind to. It keeps one running count per
 * data-point attribute across every watched row and publishes each count as a bindable property.
 * Subclasses call WatchDataPoints when a row enters the table and UnwatchDataPoints when it
 * leaves. Watching adds the row's current flags to the counts and subscribes to the row's change
 * event, whose handler adjusts the counts by flag transitions and then hands the change to
 * NotifyRowChanged. The generic Table<D> narrows rows to one DataRow subtype, routes untyped
 * Compare, Contains and IndexOf calls to typed overloads, and owns the read-only state.
 */
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable
{
    public abstract class Table : IReadOnlyList<DataRow>, INotifyCollectionChanged, INotifyPropertyChanged, IDisposable
    {
        /** Counters for the important flags */
        private readonly Dictionary<TableDataPoint.DataPoint.DataAttributes, uint> AttributeCounters;

        #region Constructors
        /// <summary>
        /// Seeds a zero entry for every DataAttributes value, None included, so the count getters
        /// and the increments and decrements in the handlers never meet a missing key.
        /// </summary>
        protected Table()
        {
            TableDataPoint.DataPoint.DataAttributes[] attributes = Enum.GetValues<TableDataPoint.DataPoint.DataAttributes>();
            AttributeCounters = new(attributes.Length);
            foreach (var attribute in attributes)
            {
                AttributeCounters[attribute] = 0;
            }
        }
        /// <summary>
        /// Subclasses release their own resources here; the public Dispose always passes true and
        /// then suppresses finalization.
        /// </summary>
        protected abstract void Dispose(bool disposing);
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region AttributeCounters
        /// <summary>
        /// Each count property reads the live counter, and NotifyAttributeChanged raises
        /// PropertyChanged under that property's name whenever the counter moves.
        /// </summary>
        public uint OverMaxCount
        {
            get
            {
                return AttributeCounters[TableDataPoint.DataPoint.DataAttributes.OverMax];
            }
        }
        public uint InvalidSelectionCount
        {
            get
            {
                return AttributeCounters[TableDataPoint.DataPoint.DataAttributes.InvalidSelection];
            }
        }
        public uint UnderMinCount
        {
            get
            {
                return AttributeCounters[TableDataPoint.DataPoint.DataAttributes.UnderMin];
            }
        }
        public uint InvalidCount
        {
            get
            {
                return AttributeCounters[TableDataPoint.DataPoint.DataAttributes.Invalid];
            }
        }
        public uint UnsavedCount
        {
            get
            {
                return AttributeCounters[TableDataPoint.DataPoint.DataAttributes.Unsaved];
            }
        }
        #endregion

        #region Watch/UnWatch
        /// <summary>
        /// Call once per row as it enters the table; a second call would count the same row's flags
        /// again.
        /// </summary>
        protected void WatchDataPoints(DataRow dataRow)
        {
            CheckNewPointAttributes(dataRow);
            dataRow.DataChangeNotifier += Item_DataChangeNotifier;
        }

        /// <summary>
        /// Pairs with an earlier WatchDataPoints on the same row so that the decrements undo
        /// exactly the increments made then; the counters are unsigned, so the row must have been
        /// counted first.
        /// </summary>
        protected void UnwatchDataPoints(DataRow dataRow)
        {
            UnCheckPointAttributes(dataRow);
            dataRow.DataChangeNotifier -= Item_DataChangeNotifier;
        }
        #endregion

        #region INotifyPropertyChanged
        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new(propertyName));
        }

        public event PropertyChangedEventHandler? PropertyChanged;
        #endregion

        #region Attributes Management
        /// <summary>
        /// Notifies a change in one of the relevant, countable attributes.
        /// </summary>
        /// <param name="dataAttribute"></param>
        protected void NotifyAttributeChanged(TableDataPoint.DataPoint.DataAttributes dataAttribute)
        {
            // Only the five named flags map to a count property; the None counter also exists but
            // raises nothing.
            switch (dataAttribute)
            {
                case TableDataPoint.DataPoint.DataAttributes.Invalid:
                    NotifyPropertyChanged(nameof(InvalidCount));
                    break;
                case TableDataPoint.DataPoint.DataAttributes.Unsaved:
                    NotifyPropertyChanged(nameof(UnsavedCount));
                    break;
                case TableDataPoint.DataPoint.DataAttributes.UnderMin:
                    NotifyPropertyChanged(nameof(UnderMinCount));
                    break;
                case TableDataPoint.DataPoint.DataAttributes.OverMax:
                    NotifyPropertyChanged(nameof(OverMaxCount));
                    break;
                case TableDataPoint.DataPoint.DataAttributes.InvalidSelection:
                    NotifyPropertyChanged(nameof(InvalidSelectionCount));
                    break;
            }
        }

        /// <summary>
        /// For each data point in the row, every counter whose flag is set on that point goes up by
        /// one. HasFlag with None (zero) is always true, so the None counter ends up counting
        /// watched data points. Example: a point with Unsaved|Invalid (0x06) raises UnsavedCount,
        /// InvalidCount and the None counter by one each.
        /// </summary>
        private void CheckNewPointAttributes(DataRow row)
        {
            foreach (var Attribute in row.DataPoints)
            {
                foreach (var MonitoredFields in AttributeCounters.Keys.Where(x => Attribute.Attributes.HasFlag(x)))
                {
                    AttributeCounters[MonitoredFields]++;
                    NotifyAttributeChanged(MonitoredFields);
                }
            }
        }

        /// <summary>
        /// Removes monitored attributes.
        /// </summary>
        /// <param name="row"></param>
        private void UnCheckPointAttributes(DataRow row)
        {
            // Mirror of CheckNewPointAttributes with decrements, driven by the same HasFlag test
            // on each point's current flags.
            foreach (var Attribute in row.DataPoints)
            {
                foreach (var MonitoredFields in AttributeCounters.Keys.Where(x => Attribute.Attributes.HasFlag(x)))
                {
                    AttributeCounters[MonitoredFields]--;
                    NotifyAttributeChanged(MonitoredFields);
                }
            }
        }

        /// <summary>
        /// Compares old and new flags for each counter, so a count moves only on a real 0-to-1 or
        /// 1-to-0 change of that bit, and None never moves here. Example: old Invalid|Unsaved
        /// (0x06), new Unsaved (0x02) gives one less Invalid while Unsaved stays. Counters are
        /// updated before NotifyRowChanged, so the subclass already sees current totals.
        /// </summary>
        private void Item_DataChangeNotifier(DataRow row, TableDataPoint.DataPoint old, TableDataPoint.DataPoint dp)
        {
            foreach (var item in AttributeCounters.Keys)
            {
                if (old.Attributes.AttributeAdded(dp.Attributes, item))
                {
                    AttributeCounters[item]++;
                    NotifyAttributeChanged(item);
                }
                else if (old.Attributes.AttributeRemoved(dp.Attributes, item))
                {
                    AttributeCounters[item]--;
                    NotifyAttributeChanged(item);
                }
            }

            NotifyRowChanged(row, old, dp);
        }

        protected abstract void NotifyRowChanged(DataRow dataRow, TableDataPoint.DataPoint old, TableDataPoint.DataPoint newDp);
        #endregion

        #region Abstract API

        /// <summary>
        /// Bundles one request to View. default(FilterAndSortInstructions), which is View's
        /// parameter default, skips this constructor, so its MenuFilter and TextFilter are null
        /// rather than empty strings and its DataColumn is null.
        /// </summary>
        public readonly record struct FilterAndSortInstructions(
            IDataColumn? DataColumn = default, 
            Table.SortOrder SortOrder = SortOrder.Ascending, 
            string MenuFilter = "", string TextFilter = "", 
            FilterOptions FilterOptions = 0)
            : IEquatable<FilterAndSortInstructions>
        {
            public IDataColumn? DataColumn { get; init; } = DataColumn;
            public Table.SortOrder SortOrder { get; init; } = SortOrder;
            public string MenuFilter { get; init; } = MenuFilter;
            public string TextFilter { get; init; } = TextFilter;
            public FilterOptions FilterOptions { get; init; } = FilterOptions;
        }

        public enum SortOrder
        {
            Ascending,
            Descending
        }

        [Flags]
        public enum FilterOptions : int
        {
            NoFilter = 0,
            ModifiedOnly = 1,
            DifferencesOnly = 2,
            /// <summary>
            /// The union of the two single bits, value 3.
            /// </summary>
            ModifiedAndDifferent = ModifiedOnly + DifferencesOnly,
            ModifiedOrDifferent = 7,
        }

        public abstract event NotifyCollectionChangedEventHandler CollectionChanged;

        public abstract HeaderRow HeaderRow { get; }

        /// <summary>
        /// Creates a sorted, readonly view of the data in this table.
        /// </summary>
        /// <param name="filterAndSort">Defines how the data is sorted. If not specified, defaults to <see cref="IDataColumn.DefaultSortOrder"/> of <see cref="DataColumn"/>.</param>
        /// <returns>A view.</returns>
        public abstract IReadOnlyList<DataRow> View(FilterAndSortInstructions filterAndSort = default);

        /// <summary>
        /// Compares two Tables.
        /// </summary>
        /// <returns>A comparison, or null if the tables aren't comparable.</returns>
        public abstract ICompareTable? Compare(Table other);

        // IReadOnlyList members
        public abstract int Count { get; }
        /// <summary>
        /// IsReadOnly and Corrupt have protected setters, so only the table itself changes them.
        /// </summary>
        public abstract bool IsReadOnly { get; protected set; }

        /// <summary>
        /// Indicates the table contents are garbage.
        /// </summary>
        public abstract bool Corrupt { get; protected set; }
        public abstract DataRow this[int index] { get; }
        public abstract DataRow? TryGetByIdentifier(object identifier);
        public abstract IEnumerator<DataRow> GetEnumerator();

        public abstract int IndexOf(DataRow item);
        public abstract bool Contains(DataRow item);
        public abstract void CopyTo(DataRow[] array, int arrayIndex);
        #endregion

        #region Implementations
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        #endregion
    }

    /// <summary>
    /// Typed layer over Table: rows are a single DataRow subtype D, and the untyped base members
    /// cast and forward to typed abstract overloads.
    /// </summary>
    public abstract class Table<D> : Table, IList<D>, INotifyCollectionChanged, INotifyPropertyChanged
        where D : DataRow
    {
        #region IReadOnlyList
        /// <summary>
        /// Backing store for IsReadOnly; starts false.
        /// </summary>
        private bool _isReadOnly;

        /// <summary>
        /// Compares two Tables.
        /// </summary>
        /// <returns>A comparison, or null if the tables aren't comparable.</returns>
        public abstract ICompareTable Compare(Table<D> other);

        /// <summary>
        /// A table of another row type is not comparable, so null is returned instead of throwing.
        /// </summary>
        public override ICompareTable? Compare(Table other)
            => other is Table<D> table ? Compare(table) : null;
        
        protected abstract D GetByIndex(int index);
        /// <summary>
        /// Sealed so the base indexer and the IList&lt;D&gt; getter both go through GetByIndex;
        /// only the explicit IList&lt;D&gt; indexer exposes SetByIndex.
        /// </summary>
        public sealed override D this[int index] => GetByIndex(index);
        protected abstract void SetByIndex(int index, D value);
        D IList<D>.this[int index]
        {
            get => GetByIndex(index);
            set => SetByIndex(index, value);
        }
        public abstract D this[Uri Path] { get; }

        public abstract D? TryGetById(ulong id);
        public abstract override D? TryGetByIdentifier(object identifier);
        public abstract bool TryGetDataRow(Uri Path, out D? dr);
        public abstract override int Count { get; }
        /// <summary>
        /// Raises PropertyChanged only when the value actually changes, so assigning the same value
        /// again stays silent.
        /// </summary>
        public override bool IsReadOnly
        {
            get => _isReadOnly;
            protected set
            {
                if (_isReadOnly != value)
                {
                    _isReadOnly = value;
                    NotifyPropertyChanged(nameof(IsReadOnly));
                }
            }
        }

        public abstract void Add(D item);
        public abstract void Clear();

        /// <summary>
        /// A row of another DataRow subtype is never contained, and IndexOf likewise gives -1 for
        /// it without calling the typed overload.
        /// </summary>
        public override bool Contains(DataRow item)
            => item is D dataRow && Contains(dataRow);
        public abstract bool Contains(D item);
        public abstract bool Contains(ulong itemId);
        public override int IndexOf(DataRow item)
            => item is D dataPoint ? IndexOf(dataPoint) : -1;
        public abstract int IndexOf(D item);
        public abstract void Insert(int index, D item);
        public abstract bool Remove(D item);
        public abstract void RemoveAt(int index);
        public abstract void CopyTo(D[] array, int arrayIndex);
        #endregion

        /// <summary>
        /// Non-generic enumeration forwards to the typed enumerator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public abstract override IEnumerator<D> GetEnumerator();

    }
}
