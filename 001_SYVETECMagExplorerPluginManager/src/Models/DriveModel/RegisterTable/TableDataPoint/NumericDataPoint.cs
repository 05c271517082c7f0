/*
 * Holds a signed 64-bit value with inclusive Min and Max limits, a Radix and a decimal Precision,
 * and renders and parses Text through the WithRadixOrPrecision and TryParseLong helpers. Each
 * setter returns early on an unchanged value; otherwise it takes a with-expression snapshot,
 * writes, and calls NotifyChanged. The NotifyChanged override refreshes the UnderMin and OverMax
 * flags before the base notification runs. The nested validator keeps a reference to its owning
 * point, so every check reads that point's current limits, radix and precision. BindMax, BindMin,
 * BindPrecision and BindRadix subscribe to other points so that their new values flow into these
 * settings.
 */
using SYVETEC.MagExplorer.Resources;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;
using NLog;
using PluginManager.Utilities;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint
{
    public record NumericDataPoint: DataPoint, IComparable<NumericDataPoint>
    {
        /// <summary>
        /// Created lazily by DefaultValidator and bound to this instance.
        /// </summary>
        private NumericDataPointValidator? DataPointValidator;

        private readonly NLog.Logger logger;
        private long _Value;
        private long _max;
        private long _min;
        private uint _precision;
        private uint _radix;

        public NumericDataPoint() : base()
        {
            logger = LogManager.GetCurrentClassLogger();
            _max = long.MaxValue;
            _min = long.MinValue;
            // Precision stays 0, so a new point renders as a plain base-10 integer over the full
            // long range.
            _radix = 10;
        }

        public override IDataPointValidator Validator
        {
            get => base.Validator;
            internal set
            {
                // CurrentValidator casts Validator to the nested type, so any other validator is
                // refused here with ArgumentException.
                if(value is not NumericDataPointValidator numValidator) throw new ArgumentException("Invlaid Data Validator type");
                base.Validator = numValidator;
            }
        }

        private NumericDataPointValidator CurrentValidator => (NumericDataPointValidator)Validator;

        protected override IDataPointValidator DefaultValidator
        {
            get
            {
                DataPointValidator ??= new (this);
                return DataPointValidator;
            }
        }

        public virtual bool Equals(NumericDataPoint? other) => base.Equals(other);

        public override int GetHashCode() => base.GetHashCode();

        protected override void NotifyChanged(AccessItem old)
        {
            // The flags are recalculated on every change, limit changes included: with Value 50,
            // setting Max to 40 sets OverMax.
            if(CurrentValidator.UnderMin(this)) _attributes |= DataAttributes.UnderMin;
            else _attributes &= ~DataAttributes.UnderMin;

            if(CurrentValidator.OverMax(this)) _attributes |= DataAttributes.OverMax;
            else _attributes &= ~DataAttributes.OverMax;

            base.NotifyChanged(old);

        }

        /// <summary>
        /// Assigning the current value does nothing and raises no notification.
        /// </summary>
        public long Value { get => Volatile.Read(in _Value); set { if(Value != value) { var old = (NumericDataPoint)this with { }; Volatile.Write(ref _Value, value); NotifyChanged(old); } } }

        public override bool SetNew(string newData)
        {
                // Text that fails to parse in the current radix and precision, or that falls
                // outside Min..Max, returns false; an unchanged value returns false too.
                if (CurrentValidator.ValidateNew(newData, out var newLongValue))
                {
                    if(newLongValue != _Value)
                    {
                        // The snapshot is taken before Unsaved is set, so listeners see the old
                        // state without the flag.
                        var oldText = (NumericDataPoint)this with {};
                        Volatile.Write(ref _Value, newLongValue);
                        _attributes |= DataAttributes.Unsaved;
                        NotifyChanged(oldText);
                        return true;
                    }
                }
            return false;
        }


        public override string? Text { 
            get => Value.WithRadixOrPrecision((int)Radix, Precision);
            set
            {
                // Invalid or out-of-range text is ignored; unlike SetNew, this path does not mark
                // the point Unsaved.
                if (CurrentValidator.ValidateNew(value, out var newLongValue)) Value = newLongValue;
            }
        }


        public long Max { get => _max; set { if(Max != value){ var old = (NumericDataPoint)this with { }; _max = value; NotifyChanged(old); } } }

        public long Min { get => _min; set { if(Min != value) { var old = (NumericDataPoint)this with { }; _min = value; NotifyChanged(old); } } }

        public uint Precision { get => _precision; set
            { 
                // A non-zero precision forces radix 10 by writing the field directly, so a point
                // at radix 16 given precision 2 switches to decimal with one notification for the
                // change.
                if(Precision != value) { var old = (NumericDataPoint)this with { }; _precision = value; if(value != 0) _radix = 10; NotifyChanged(old); } 
            } 
        }

        public uint Radix { get => _radix; set { if(Radix != value) { var old = (NumericDataPoint)this with { }; _radix = value; NotifyChanged(old); } } }

        public override uint UIntValue { get => (uint)Value; set
            {
                var old = (NumericDataPoint)this with { };
                // With a negative Min the 32 bits are read as signed, so 0xFFFFFFFF becomes -1;
                // otherwise it becomes 4294967295.
                if (Min < 0) Value = (int)value;
                else Value = value;
                NotifyChanged(old);
            }
            
        }

        public override long LongValue { get => Value; set => Value = value; }

        public (long decimalValue, uint fractionValue) GetDecimalComponents()
        {
            // Outside base 10, the whole value is the integer part and the fraction is 0.
            if(Radix != 10) return (Value,0);
            // Splits the rendered text at '.', so "12.5" gives (12, 5) and "7" gives (7, 0); more
            // than one dot throws InvalidOperationException. Overflow is logged as an error and
            // format failures as fatal, and both are rethrown.
            var splitText = this.Text.Split('.');
            try
            {
                return splitText.Length switch
                {
                    1 => (long.Parse(splitText[0]), 0),
                    2 => (long.Parse(splitText[0]), uint.Parse(splitText[1])),
                    _ => throw new InvalidOperationException(MagExplorer.Resources.Resources.InternalErrors.InvalidNumberFormatWithNumericComparision)
                };
            }
            catch (OverflowException oe)
            {
                logger.Error(oe);
                throw;
            }
            catch (FormatException fe)
            {
                logger.Fatal(fe);
                throw;
            }
        }

        /// <summary>
        /// Each call adds a further subscription; the handler reads the bound point's new state
        /// from the second argument.
        /// </summary>
        public void BindMax(NumericDataPoint max) => max.ChangeNotifier += (DataPoint _, DataPoint dp) => {
            this.Max = ((NumericDataPoint)dp).Value;
        };

        public void BindMin(NumericDataPoint min) => min.ChangeNotifier += (DataPoint _, DataPoint dp) => {
            this.Min = ((NumericDataPoint)dp).Value;
        };

        public void BindPrecision(UintDataPoint precision) => precision.ChangeNotifier += (DataPoint _, DataPoint dp) => {
            this.Precision = ((UintDataPoint)dp).Value;
        };

        public void BindRadix(UintDataPoint radix) => radix.ChangeNotifier += (DataPoint _, DataPoint dp) => {
            this.Radix = ((UintDataPoint)dp).Value;
        };

        public override int CompareTo(DataPoint? other) => other switch
        {
            null => -1,
            NumericDataPoint numDP => this.CompareTo(numDP),
            _ => Text.CompareTo(other.Text)
        };

        /// <summary>
        /// Orders from largest to smallest. Non-negative values come before negative ones, and a
        /// larger integer part returns -1, so 5 sorts before 3. For equal integer parts, the larger
        /// fraction comes first when the values are non-negative and last when they are negative.
        /// </summary>
        public int CompareTo(NumericDataPoint? other)
        {
            if(other is null) return -1;
            var (localDecimal, localFraction) = this.GetDecimalComponents();
            var (otherDecimal, otherFraction) = other.GetDecimalComponents();
            // The sign is taken from Value because the fraction carries none and "-0.5" splits to 0.
            var localNegative = Value < 0;
            var otherNegative = other.Value < 0;
            if(localNegative != otherNegative) return localNegative ? 1 : -1;
            if(localDecimal > otherDecimal) return -1;
            if(otherDecimal > localDecimal) return 1;
            if(localFraction > otherFraction) return localNegative ? 1 : -1;
            if(otherFraction > localFraction) return localNegative ? -1 : 1;
            return 0;

        }

        private class NumericDataPointValidator : IDataPointValidator
        {
            private readonly NumericDataPoint ContextDataPoint; 

            public NumericDataPointValidator(NumericDataPoint dp)
            {
                ContextDataPoint = dp;
            }

            public bool ValidateCurrent(DataPoint dp)
            {
                // The value checked comes from dp, but the limits come from the owning point.
                var val = dp.LongValue;
                return val >= ContextDataPoint.Min && val <= ContextDataPoint.Max;
            }

            public bool OverMax(DataPoint dp) => dp.LongValue > ContextDataPoint.Max;

            public bool UnderMin(DataPoint dp) => dp.LongValue < ContextDataPoint.Min;

            /// <summary>
            /// Only newData is parsed and range-checked; the parsed value is discarded.
            /// </summary>
            public bool ValidateNew(DataPoint dp, string newData) => this.ValidateNew(newData, out _);

            /// <summary>
            /// Validate the given Text to be a valid Number in the current context ( Radix, Max, Min)
            /// </summary>
            /// <param name="newData">Given Text</param>
            /// <param name="value">parsed value</param>
            /// <returns>true if newData can be correctly represented as a number Radix and is within Limits, false otherwise</returns>
            public bool ValidateNew([StringSyntax("NumericFormat")] string newData, out long value) => newData.TryParseLong(out value, (NumberStringConversion.Radix)(int)ContextDataPoint.Radix, ContextDataPoint.Precision) && (value >= ContextDataPoint.Min && value <= ContextDataPoint.Max);
        }
    }
}
