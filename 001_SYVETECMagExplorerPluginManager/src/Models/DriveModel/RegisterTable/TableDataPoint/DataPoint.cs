/*
 * Base record for one editable value in a register table, exposing it as text and as unsigned and
 * signed integers. It carries a set of DataAttributes flags and a validator. Every change reported
 * through NotifyChanged(AccessItem) revalidates the point, sets or clears the Invalid flag, and
 * raises ChangeNotifier with the prior snapshot and the current point through a weak event
 * propagator. Equality, hashing and ordering are defined here, and the extension methods at the
 * end tell whether a given flag bit switched on or off between two flag sets.
 */
using System.ComponentModel;
using SYVETEC.MagExplorer.Utilities.Utilities.EventPropagation;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint
{

    public abstract record DataPoint : AccessItem, IComparable<DataPoint>, INotifyPropertyChanged
    {
        #region Basic Members
        private readonly IEventPropagator<DataPointChanged> WeakChangeNotifier;

        /// <summary>
        /// Each named value is a single bit so flags can be combined; None is zero and matches any
        /// set under HasFlag.
        /// </summary>
        [Flags]
        public enum DataAttributes : int
        {
            Unsaved = 0x02,
            Invalid = 0x04,
            OverMax = 0x08,
            UnderMin = 0x10,
            InvalidSelection = 0x20,
            None = 0,
        }

        protected DataAttributes _attributes;

        protected abstract IDataPointValidator DefaultValidator { get; }
        #endregion

        #region Abstract Members
        public abstract string Text { get; set; }
        public abstract bool SetNew(string newData);
        public abstract uint UIntValue { get; set; }
        public abstract long LongValue { get; set; }
        #endregion


        #region Boilerplate
        protected override Type EqualityContract => typeof(DataPoint);
        /// <summary>
        /// A null other sorts after this point; otherwise the order follows the culture-sensitive
        /// comparison of Text.
        /// </summary>
        public virtual int CompareTo(DataPoint? other)
        {
            if (other is null)
            {
                return -1;
            }
            return Text.CompareTo(other.Text);
        }

        public virtual bool Filter(string filterText, bool fuzzyFilter)
        {
            // Matches when Text contains filterText as an ordinal, case-sensitive substring.
            return Text.Contains(filterText);
        }

        public virtual IDataPointValidator Validator { get; internal set; }


        public DataPoint()
        {
            Validator = DefaultValidator;
            WeakChangeNotifier = MakeChangePropagator();
            // The point subscribes to its own change event so each reported change also raises
            // PropertyChanged for Text.
            ChangeNotifier += DataPoint_ChangeNotifier;
        }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="original"></param>
        protected DataPoint(DataPoint original) : base(original)
        {
            // A copy keeps the validator and flags but gets its own new propagator, so listeners
            // of the original are not attached to snapshots made with 'with'.
            Validator = original.Validator;
            _attributes = original._attributes;
            WeakChangeNotifier = MakeChangePropagator();
            ChangeNotifier += DataPoint_ChangeNotifier;
        }

        private void DataPoint_ChangeNotifier(DataPoint old, DataPoint dp) => NotifyChanged(nameof(Text));

        /// <summary>
        /// Two points are equal when their UIntValue matches, whatever their text or flags;
        /// GetHashCode uses the same value so hashing agrees with equality.
        /// </summary>
        public virtual bool Equals(DataPoint? other)
            => other is not null && other.UIntValue == this.UIntValue;

        public override int GetHashCode() => UIntValue.GetHashCode();

        /// <summary>
        /// Subclasses can override this to supply a different propagator; the default holds
        /// listeners weakly.
        /// </summary>
        protected virtual IEventPropagator<DataPointChanged> MakeChangePropagator()
            => new WeakEventPropagator<DataPointChanged>();
        #endregion

        /// <summary>
        /// This event gets triggered whenever the datapoing gets changed.
        ///
        /// Note that events are weak to ensure the datapoint doesn't hold on to references to anything beyond its original life span.
        /// </summary>
        public event DataPointChanged ChangeNotifier { add => WeakChangeNotifier.AddListener(value); remove => WeakChangeNotifier.RemoveListener(value); }

        protected override void NotifyChanged(AccessItem oldItem)
        {
            // Only DataPoint snapshots are accepted; the Access and Attributes setters pass a copy
            // of this, which always qualifies.
            if (oldItem is not DataPoint old)
            {
                throw new ArgumentException(MagExplorer.Resources.Resources.InternalErrors.InvalidArgumentToChild, nameof(oldItem));
            }

            // If the new value validates, drop any previous "Invalid" flag otherwise add one
            if (ValidateCurrent())
            {
                // Example: flags Unsaved|Invalid (0x06) on a value that now validates become
                // Unsaved (0x02).
                _attributes &= ~DataAttributes.Invalid;
            }
            else
            {
                _attributes |= DataAttributes.Invalid;
            }


            // Listeners get the snapshot and this point after the Invalid flag is updated, so the
            // new flag set they compare already includes the revalidation result.
            WeakChangeNotifier.Raise(d => d(old, this));
        }

        /// <summary>
        /// Datapoint attributes can be manually set from the outside.
        /// </summary>
        public DataAttributes Attributes
        {
            get => _attributes;
            set
            {
                // The snapshot is taken before the assignment, so listeners see the previous flags
                // as old.
                DataPoint old = this with { };
                _attributes = value;
                NotifyChanged(old); // Typically triggers a revalidation.
                // Raises PropertyChanged for Attributes, since the member name is filled in by the
                // compiler.
                NotifyChanged(); // Typically triggers a repaint
            }
        }

        /// <summary>
        /// Validates <paramref name="newData"/> against this datapoints's and row's constraints.
        /// </summary>
        /// <param name="newData"></param>
        /// <returns></returns>
        public bool ValidateNew(string newData)
            => Validator.ValidateNew(this, newData);

        public bool ValidateCurrent()
            => Validator.ValidateCurrent(this);

        public static DataPoint EmptyPoint => EmptyDataPoint.Instance;

        /// <summary>
        /// Always labels the output DataPoint, whatever the runtime type.
        /// </summary>
        public override string ToString()
        {
            var stringBuilder = new System.Text.StringBuilder();
            stringBuilder.Append("DataPoint");
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder))
            {
                stringBuilder.Append(' ');
            }
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        protected override bool PrintMembers(System.Text.StringBuilder builder)
        {
            // Appends after the base record's members, separated by a comma when the base printed
            // any, and always returns true so ToString adds the trailing space.
            if (base.PrintMembers(builder))
            {
                builder.Append(", ");
            }


            builder.Append("Validator = ");
            builder.Append(Validator);
            builder.Append(", Attributes = ");
            builder.Append(Attributes.ToString());
            builder.Append(", Text = ");
            builder.Append(Text);
            builder.Append(", UIntValue = ");
            builder.Append(UIntValue.ToString());
            builder.Append(", LongValue = ");
            builder.Append(LongValue.ToString());
            return true;
        }
    }

    internal static class DataAttributesExtensions
    {
        /// <summary>
        /// True only when the bit is clear in oldFlags and set in newFlags. Example: old 0x02, new
        /// 0x06, attribute Invalid (0x04) gives true; old 0x06, new 0x06 gives false.
        /// </summary>
        public static bool AttributeAdded(this DataPoint.DataAttributes oldFlags, DataPoint.DataAttributes newFlags, DataPoint.DataAttributes attribute)
        {
            if ((oldFlags & attribute) == 0) // Notify only on first add
            {
                if ((newFlags & attribute) != 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only when the bit goes from set to clear; with attribute None (0) both methods
        /// always return false.
        /// </summary>
        public static bool AttributeRemoved(this DataPoint.DataAttributes oldFlags, DataPoint.DataAttributes newFlags, DataPoint.DataAttributes attribute)
        {
            if ((oldFlags & attribute) != 0) // Notify only on last remove
            {
                if ((newFlags & attribute) == 0)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
