/*
 * Models a date/time drive register that can be read but not written. The path-only constructor
 * builds one data point per field id, filling a pooled array by field id and copying it into an
 * immutable list before the array goes back to the pool. When a parameter-info response arrives,
 * PopulateFromProtoSuper sets the identity fields and then calls PopulateFromProto, which stores
 * the date/time value as a long. Writes return an error message, and IsValueValid reports every
 * value as invalid.
 */
using System.Buffers;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Models;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;
using SYVETEC.MagExplorer.Resources;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;
using com.syvetec.q3.serial_com.features.parameter_information;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint;
using static SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.ParameterFieldId;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveDataItem;

internal record DateTimeParameter : Register
{
    public DateTimeParameter(IImmutableList<DataPoint> DataPoints, AccessData Access, HashSet<Uri> Path)
        : base(DataPoints, Access, Path)
    {}

    public DateTimeParameter(HashSet<Uri> Path)
        : base(BuildDataPointList(), AccessData.Everyone, Path)
    {}

    private static IImmutableList<DataPoint> BuildDataPointList()
    {
        var count = ParameterFieldIdLists.FieldIDs.Count();
        // Rent may return a longer array than asked for, so the second overload only looks at the
        // first count slots.
        var array = InitArrayPool.Rent(count);
        try
        {
            // The immutable copy is made before the finally block returns the array, so the result
            // never refers to pooled storage.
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
        foreach (var fieldId in ParameterFieldIdLists.FieldIDs)
        {
            // The field id's numeric value is the slot index, so each id must be below count or
            // the span indexer throws.
            var id = (int)fieldId;
            // Field ids with no case here get the shared DataPoint.EmptyPoint.
            dataPtrs[id] = fieldId switch
            {
                ParameterFieldId.RegisterID => new UintDataPoint(),
                ParameterName => new StringDataPoint(),
                ParameterFieldId.UserID => new HumanIdDataPoint(UserId.New),
                CurrentValue => new DateTimePoint(),
                MenuCode => new MultiUriDataPoint(),
                _ => DataPoint.EmptyPoint,
            };
        }

        return dataPtrs.ToImmutableArray();
    }

    protected override ValueTask<Register> PopulateFromProtoSuper(IQ3Com com, Response_Parameter_Info register, CancellationToken token)
    {
        RegisterID = register.MParameterGuidIdEcho;
        PopulateRegisterAttributes(register);
        RegisterName = register.MParameterTitle.Value;
        UserID = register.MParameterUserId.Value;

        // Identity fields are set first, and the value is then set by the same method that
        // value-only refreshes use.
        return PopulateFromProto(com, register, token);
    }

    protected override ValueTask<Register> PopulateFromProto(IQ3Com com, Response_Parameter_Info register, CancellationToken token)
    {
        Value = (long)register.MDateTimeInfo.MDateTimeValue;
        return ValueTask.FromResult<Register>(this);
    }

    internal override bool IsValueValid(uint value, out string errorString)
    {
        errorString = "";
        return false;
    }

    internal override ValueTask<string> TryWriteStringValue(IQ3Com com, string value, CancellationToken token = default)
        => ValueTask.FromResult(MagExplorer.Resources.Resources.SharedErrors.ParameterDoesNotSupportWriting);

    public override bool Validate() => true;
}
