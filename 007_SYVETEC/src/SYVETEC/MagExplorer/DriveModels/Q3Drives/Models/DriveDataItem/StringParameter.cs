/*
 * Presents a string parameter as a selection parameter with a single entry that pairs the drive's
 * current value with its reported string. It reuses the base selection layout, and validation and
 * numeric checks always succeed. Writing by text is refused with an error message.
 */
using System.Collections.Immutable;
using com.syvetec.q3.serial_com.features.parameter_information;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveDataItem;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.DriveDataItem;

internal record StringParameter : SelectionParameter
{
    /// <summary>
    /// Uses the base's protected builder, so current and default are SelectionDataPoints.
    /// </summary>
    public StringParameter(HashSet<Uri> Path) : base(BuildDataPointList(), AccessData.Everyone, Path)
    {
    }

    private static IImmutableList<DataPoint> BuildDataPointList()
    {
        var dataPointCount = ParameterFieldIdLists.FieldIDs.Count();
        var array = InitArrayPool.Rent(dataPointCount);
        try
        {
            return BuildDataPointList(array, dataPointCount);
        }
        finally
        {
            InitArrayPool.Return(array);
        }
    }

    public override bool Validate()
    {
        return true;
    }

    protected override ValueTask<Register> PopulateFromProto(IQ3Com com, Response_Parameter_Info register, CancellationToken token)
    {
        // No extra requests are made; the result is wrapped in a completed ValueTask. A response
        // that is not the string type returns this unchanged.
        return ValueTask.FromResult<Register>(register switch
        {
            { } when register is { ParameterTypeCase: Response_Parameter_Info.ParameterTypeOneofCase.MStringInfo } 
                => PopulateFromProto(register, register.MStringInfo),
            _ => this
        });
    }

    private StringParameter PopulateFromProto(Response_Parameter_Info rpi, Response_String_Parameter_Info mStringInfo)
    {
        // Each call adds one more entry, and it calls PopulateSelectionDataPoints directly, not
        // through the Selections setter.
        Selections!.Add(new Selection.BasicSelection(rpi.MParameterCurrentValue, mStringInfo.MStringValue.Value));
        PopulateSelectionDataPoints(Selections);
        return this;
    }

    internal override bool IsValueValid(uint value, out string? errorString)
    {
        errorString = null;
        return true;
    }

    internal override ValueTask<string?> TryWriteStringValue(IQ3Com com, string value, CancellationToken token)
    {
        // Returns the message without contacting the drive.
        return ValueTask.FromResult<string?>(MagExplorer.Resources.Resources.SharedErrors.ParameterDoesNotSupportWriting);
    }
}
