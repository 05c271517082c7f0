/*
 * Models a selection parameter whose current and default values hold password selections and which
 * is created with factory read-only access. Its field-indexed data point list is built from a
 * pooled array in the same way as the base record. Every list assigned to Selections is rewrapped
 * as secret selections before the base setter stores it. This includes the reassignment the base
 * performs after loading selections from the drive.
 */
using System.Collections.Immutable;
using com.syvetec.q3.serial_com.features.parameter_information;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveDataItem;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.DriveDataItem;

/// <summary>
/// The primary constructor passes its own data point list and AccessData.FactoryReadOnly to the
/// protected base constructor, not the public one that grants AccessData.Everyone.
/// </summary>
internal record PasswordSelectionParameter(HashSet<Uri> Path) : SelectionParameter(BuildDataPointList(), AccessData.FactoryReadOnly, Path)
{
    private static IImmutableList<DataPoint> BuildDataPointList()
    {
        var dataPointCount = ParameterFieldIdLists.FieldIDs.Count();
        // The rented array is handed back in the finally block, even on an exception; this works
        // because ToImmutableArray copies the span's contents into a new immutable array first.
        var array = InitArrayPool.Rent(dataPointCount);

        try
        {
            return BuildPasswordDataPointList(array, dataPointCount);
        }
        finally
        {
            InitArrayPool.Return(array);
        }
    }

    private static IImmutableList<DataPoint> BuildPasswordDataPointList(DataPoint[] array, int size)
    {
        // The span covers only the first size slots, and each field id is written at the index
        // equal to its enum value, so every id in FieldIDs must convert to a number below size.
        var span = new Span<DataPoint>(array, 0, size);
        foreach (var fieldId in ParameterFieldIdLists.FieldIDs)
        {
            switch (fieldId)
            {
                case ParameterFieldId.RegisterID:
                    span[(int) ParameterFieldId.RegisterID] = new UintDataPoint();
                    break;
                case ParameterFieldId.ParameterName:
                    span[(int) ParameterFieldId.ParameterName] = new StringDataPoint();
                    break;
                case ParameterFieldId.UserID:
                    span[(int) ParameterFieldId.UserID] = new HumanIdDataPoint(UserId.New);
                    break;
                case ParameterFieldId.CurrentValue:
                    // CurrentValue and DefaultValue get PasswordSelectionDataPoint where the base
                    // record uses SelectionDataPoint.
                    span[(int) ParameterFieldId.CurrentValue] = new PasswordSelectionDataPoint();
                    break;
                case ParameterFieldId.DefaultValue:
                    span[(int) ParameterFieldId.DefaultValue] = new PasswordSelectionDataPoint();
                    break;
                case ParameterFieldId.MenuCode:
                    span[(int) ParameterFieldId.MenuCode] = new MultiUriDataPoint();
                    break;
                case ParameterFieldId.Units:
                case ParameterFieldId.MinimumValue:
                case ParameterFieldId.MaximumValue:
                case ParameterFieldId.Precision:
                default:
                    // Units, limits, precision and any id not listed all share
                    // DataPoint.EmptyPoint.
                    span[(int) fieldId] = DataPoint.EmptyPoint;
                    break;
            }
        }

        return span.ToImmutableArray();
    }

    internal override SelectionList? Selections
    {
        get => base.Selections;
        // The list is converted before base.Selections stores it, so the data points never receive
        // plain selections through this property.
        set => base.Selections = MakeSecret(value);
    }

    /// <summary>
    /// Each entry keeps its Value and text but becomes a SecretSelection, and the result is a new
    /// SelectionList rather than the list passed in.
    /// </summary>
    private static SelectionList MakeSecret(SelectionList? selections) => new(selections
        .Select(x =>
            new Selection.SecretSelection(x.Value, x.text)));
}
