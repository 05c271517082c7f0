/*
 * Models a numeric drive register whose current and default values are checked against a minimum
 * and a maximum. Construction creates the value, range, precision and radix points once, binds
 * them to each other, and stores those same instances in the field-id slots. The typed properties
 * read and write through those slots. An incoming response fills the range from either the
 * unsigned or the signed numeric info. A write parses decimal text, checks it with IsValueValid
 * and then calls WriteRegister. Values are carried as uint, and a signed range is checked by
 * reading the bits back as int.
 */
using System.Buffers;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Models;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;
using SYVETEC.MagExplorer.Resources;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;
using com.syvetec.q3.serial_com.features.parameter_information;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveDataItem;

using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint;
using static ParameterFieldId;

internal record NumericParameter : Register
{
    public NumericParameter(HashSet<Uri> Path)
        : base(BuildDataPointList(), AccessData.Everyone, Path)
    {}

    private static IImmutableList<DataPoint> BuildDataPointList()
    {
        var count = ParameterFieldIdLists.FieldIDs.Count();
        var array = InitArrayPool.Rent(count);
        try
        {
            return BuildDataPointList(array, count);
        }
        finally
        {
            InitArrayPool.Return(array);
        }
    }

    private static IImmutableList<DataPoint> BuildDataPointList(DataPoint[] array, int size)
    {
        Span<DataPoint> dataPtrs = new(array, 0, size);

        // Each of these points is created once and is also placed in the list below, so the
        // bindings refer to the same objects the list exposes.
        NumericDataPoint CurrentValue = new();
        NumericDataPoint DefaultValue = new();
        NumericDataPoint MinValue = new();
        NumericDataPoint MaxValue = new();
        UintDataPoint Precision = new();
        UintDataPoint Radix = new();
        CurrentValue.BindMax(MaxValue);
        CurrentValue.BindMin(MinValue);
        CurrentValue.BindPrecision(Precision);
        CurrentValue.BindRadix(Radix);
        
        DefaultValue.BindMax(MaxValue);
        DefaultValue.BindMin(MinValue);
        DefaultValue.BindPrecision(Precision);
        DefaultValue.BindRadix(Radix);

        // The minimum is bound only to the maximum, and the maximum only to the minimum, so
        // neither bound is tied to itself.
        MinValue.BindMax(MaxValue);
        MinValue.BindPrecision(Precision);
        MinValue.BindRadix(Radix);

        MaxValue.BindMin(MinValue);
        MaxValue.BindPrecision(Precision);
        MaxValue.BindRadix(Radix);

        // Field ids with no case get DataPoint.EmptyPoint, and an id of count or above makes the
        // span indexer throw.
        foreach (var fieldId in ParameterFieldIdLists.FieldIDs)
        {
            var id = (int)fieldId;
            dataPtrs[id] = fieldId switch
            {
                ParameterFieldId.RegisterID => new UintDataPoint(),
                ParameterName => new StringDataPoint(),
                ParameterFieldId.UserID => new HumanIdDataPoint(UserId.New),
                ParameterFieldId.CurrentValue => CurrentValue,
                ParameterFieldId.DefaultValue => DefaultValue,
                ParameterFieldId.Units => new StringDataPoint(),
                MaximumValue => MaxValue,
                MinimumValue => MinValue,
                ParameterFieldId.Precision => Precision,
                MenuCode => new MultiUriDataPoint(),
                ParameterFieldId.Radix => Radix,
                _ => DataPoint.EmptyPoint,
            };
        }

        return dataPtrs.ToImmutableArray();
    }

    /// <summary>
    /// These setters change the shared slot instances, so the value points bound to them see the
    /// new range and format.
    /// </summary>
    internal long Max { get => DataPoints[(int)ParameterFieldId.MaximumValue].LongValue; set => DataPoints[(int)ParameterFieldId.MaximumValue].LongValue = value; }
    internal long Min { get => DataPoints[(int)ParameterFieldId.MinimumValue].LongValue; set => DataPoints[(int)ParameterFieldId.MinimumValue].LongValue = value; }
    internal string Units { get => DataPoints[(int)ParameterFieldId.Units].Text; set => DataPoints[(int)ParameterFieldId.Units].Text = value; }
    internal uint Precision { get => DataPoints[(int)ParameterFieldId.Precision].UIntValue; set => DataPoints[(int)ParameterFieldId.Precision].UIntValue = value; }
    internal uint Radix { get => DataPoints[(int)ParameterFieldId.Radix].UIntValue; set => DataPoints[(int)ParameterFieldId.Radix].UIntValue = value; }


    protected override ValueTask<Register> PopulateFromProto(IQ3Com com, Response_Parameter_Info register,
        CancellationToken cancellation)
    {
        // A response carrying neither numeric case leaves the register as it was.
        return register.ParameterTypeCase switch
        {
            Response_Parameter_Info.ParameterTypeOneofCase.MNumericInfo => ValueTask.FromResult(PopulateFromProto(register.MNumericInfo)),
            Response_Parameter_Info.ParameterTypeOneofCase.MSignedNumericInfo => ValueTask.FromResult(PopulateFromProto(register.MSignedNumericInfo)),
            _ => ValueTask.FromResult<Register>(this),
        };
    }

    private Register PopulateFromProto(Response_Numeric_Parameter_Info info)
    {
        Max = info.MParameterMaximumValue;
        Min = info.MParameterMinimumValue;
        // A missing unit string becomes empty text here, as in the signed branch.
        Units = info.MParameterUnits?.Value ?? "";
        Precision = info.MParameterPrecision;
        // The radix from the response is converted to uint and stored in the shared Radix point.
        Radix = (uint)info.MRadix;
        return this;
    }

    private Register PopulateFromProto(Response_Signed_Numeric_Parameter_Info info)
    {
        Max = info.MParameterMaximumValue;
        Min = info.MParameterMinimumValue;
        Units = info.MParameterUnits?.Value ?? "";
        Precision = info.MParameterPrecision;
        // The signed info carries no radix, so the register is set to base 10.
        Radix = 10;
        return this;
    }
    
    internal override ValueTask<string> TryWriteStringValue(IQ3Com com, string value, CancellationToken token = default)
    {
        // The text is always parsed as decimal, whatever the stored radix is.
        if (global::PluginManager.Utilities.NumberStringConversion.TryParseLong(value, out var res,
                global::PluginManager.Utilities.NumberStringConversion.Radix.Decimal, Precision))
        {
            // The accepted range is int.MinValue to uint.MaxValue. A negative value such as -5 is
            // then cast to uint as 4294967291, and IsValueValid turns it back into -5.
            if (res > uint.MaxValue || res < int.MinValue)
                return ValueTask.FromResult(MagExplorer.Resources.Resources.SharedErrors.InvalidValueForNumericRegister);
            if (!IsValueValid((uint)res, out var val))
                return ValueTask.FromResult(val);

            // The write happens only after parsing and the range check have both passed.
            return WriteRegister(com, (uint)res, token);
        }

        return ValueTask.FromResult(MagExplorer.Resources.Resources.SharedErrors.InvalidValueForNumericRegister);
    }

    
    /// <summary>
    /// The error string is null on success and holds the out-of-range message on failure.
    /// </summary>
    internal override bool IsValueValid(uint value, [NotNullWhen(false)] out string? errorString)
    {
        // When Min is zero or below, the value is read as a signed int. For example, with Min -10
        // and Max 100, the stored 4294967291 reads as -5 and passes. When Min is exactly 0, both
        // branches can apply.
        if (Min <= 0 && (int)value <= Max && (int)value >= Min)
        {
            errorString = null;
            return true;
        }

        // With a minimum of zero or above, the unsigned value is compared directly against the range.
        if (Min >= 0 && value <= Max && value >= Min)
        {
            errorString = null;
            return true;
        }

        errorString = MagExplorer.Resources.Resources.SharedErrors.ParameterValueOutOfRange;
        return false;
    }

    /// <summary>
    /// Checks the current value against the range.
    /// </summary>
    public override bool Validate()
    {
        // The current value is read as uint, which is the form IsValueValid expects.
        var valueToWrite = DataPoints[(int)ParameterFieldId.CurrentValue].UIntValue;
        return IsValueValid(valueToWrite, out _);
    }
}
