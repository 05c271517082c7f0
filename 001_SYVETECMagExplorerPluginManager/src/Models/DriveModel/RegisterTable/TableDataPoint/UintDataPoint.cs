/*
 * A plain unsigned number data point. Text, UIntValue and LongValue all map onto one field through
 * the Value setter, which notifies only on an actual change. SetNew parses decimal input and also
 * marks the point Unsaved. One stateless validator instance is shared by all points and accepts
 * any string that parses as uint.
 */
namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint;

public record UintDataPoint : DataPoint
{
    private static readonly IDataPointValidator ValidatorInstance = new UintDataPointValidator();
    private class UintDataPointValidator : IDataPointValidator
    {
        public bool ValidateCurrent(DataPoint dp) => true;

        public bool ValidateNew(DataPoint dp, string newData) => uint.TryParse(newData, out var _);
    }

    public uint Value
    {
        get => _value;
        set
        {
            if (_value != value)
            {
                var old = this with { };
                _value = value;
                NotifyChanged(old);
            }
        }
    }
    private uint _value;

    /// <summary>
    /// Text that does not parse is ignored silently.
    /// </summary>
    public override string Text { get => $"{Value}"; set { if (uint.TryParse(value, out uint newVal)) { Value = newVal; } } }

    public override uint UIntValue { get => _value; set => Value = value; }

    /// <summary>
    /// The cast truncates: in an unchecked context, 4294967296 becomes 0.
    /// </summary>
    public override long LongValue { get => _value; set => Value = (uint)value; }

    protected override IDataPointValidator DefaultValidator => ValidatorInstance;

    public override bool SetNew(string newData)
    {
        if (uint.TryParse(newData, out uint newVal))
        {
            if (newVal != UIntValue)
            {
                var old = this with { };
                _attributes |= DataAttributes.Unsaved;
                // Written to the field directly, so only one NotifyChanged fires, and Unsaved is
                // already set when it does. A valid but unchanged number still returns true.
                _value = newVal;
                NotifyChanged(old);
            }
            return true;
        }
        return false;
    }

    public override int CompareTo(DataPoint? other)
    {
        // Compares numerically only against another UintDataPoint. Any other kind falls back to
        // the base order.
        return other is UintDataPoint udp ? _value.CompareTo(udp.Value) : base.CompareTo(other);
    }
}
