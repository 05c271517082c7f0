/*
 * Stores a single date-time as a data point, starting at the Unix epoch, and exposes it as text
 * and as whole seconds since the epoch. Every change goes through the private Value setter, which
 * snapshots the record with an empty with-expression before writing and passes that snapshot to
 * NotifyChanged. SetNew is the edit path that also marks the point Unsaved; the Text and numeric
 * setters change the value without setting that flag. One static validator is shared by all
 * instances.
 */
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint
{
    public record DateTimePoint() : DataPoint()
    {
        private static readonly DateTimePointValidator DateTimeValidator = new();

        private DateTime _value = DateTime.UnixEpoch;

        private DateTime Value
        {
            get => _value;
            set
            {
                // The empty with-expression copies the current state, so listeners receive the
                // values from before the write.
                var old = (DateTimePoint)this with { };
                _value = value;
                NotifyChanged(old);
            }
        }

        [JsonIgnore, NotNullIfNotNull(nameof(Value))]
        public override string? Text
        {
            get => Value.ToString();
            set
            {
                if (DateTime.TryParse(value, out var newDateTime))
                {
                    Value = newDateTime;
                }
            }
        }

        [JsonIgnore]
        public override uint UIntValue
        {
            // Whole seconds since the epoch, truncated; 1970-01-01 00:01:30 gives 90.
            get => (uint)Value.Subtract(DateTime.UnixEpoch).TotalSeconds;
            set => Value = DateTime.UnixEpoch.AddSeconds(value);
        }

        [JsonIgnore]
        public override long LongValue
        {
            get => (long)Value.Subtract(DateTime.UnixEpoch).TotalSeconds;
            set => Value = DateTime.UnixEpoch.AddSeconds(value);
        }

        protected override IDataPointValidator DefaultValidator => DateTimeValidator;

        public override bool SetNew(string newData)
        {
            // Unparsable text and an unchanged time both return false and leave the state and
            // attributes untouched.
            if (DateTime.TryParse(newData, out var newDateTimeValue) && !newDateTimeValue.Equals(this.Value))
            {
                this._attributes |= DataAttributes.Unsaved;
                this.Value = newDateTimeValue;
                return true;
            }
            return false;
        }

        public override int CompareTo(DataPoint? other) => other switch
        {
            null => -1,
            DateTimePoint datePoint => this._value.CompareTo(datePoint.Value),
            _ => this.Text.CompareTo(other.Text)
        };

        private class DateTimePointValidator : IDataPointValidator
        {
            public bool ValidateCurrent(DataPoint dp) => true;

            public bool ValidateNew(DataPoint dp, string newData) => DateTime.TryParse(newData, out _);
        }
    }
}
