/*
 * Models a drive register whose current and default values are chosen from a list of numbered,
 * labelled selections. PopulateFromProto acts on a response of the selection type. It requests
 * each selection by index over IQ3Com, adds those the drive found, then reassigns Selections so
 * that the virtual setter pushes the list to every SelectionDataPoint. Writes by text look up a
 * matching selection and write its numeric value, and numeric checks accept only values present in
 * the list. Derived records supply their own data point lists through the protected constructor
 * and may override Selections.
 */
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using com.syvetec.q3.serial_com.features.parameter_information;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveDataItem;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;
using NLog;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.DriveDataItem;

internal partial record SelectionParameter : Register
{
    private readonly Logger logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// The public constructor builds the standard selection layout and grants AccessData.Everyone.
    /// </summary>
    public SelectionParameter(HashSet<Uri> Path) : base(BuildDataPointList(), AccessData.Everyone, Path)
    {
    }

    protected SelectionParameter(IImmutableList<DataPoint> dataPoints, AccessData Access, HashSet<Uri> Path) : base(dataPoints, Access, Path)
    {
    }

    private static IImmutableList<DataPoint> BuildDataPointList()
    {
        var dataPointCount = ParameterFieldIdLists.FieldIDs.Count();
        // The array returns to the pool in finally, after ToImmutableArray has copied the span's
        // contents into a new immutable array.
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

    /// <summary>
    /// Current and default value are selections; the other fields are those every parameter has.
    /// </summary>
    protected static IImmutableList<DataPoint> BuildDataPointList(DataPoint[] array, int size)
    {
        Span<DataPoint> dataPtrs = new(array, 0, size);
        foreach (var fieldId in ParameterFieldIdLists.FieldIDs)
        {
            // Each field lands at the index equal to its enum value, so callers can read a field
            // as DataPoints[(int)id].
            dataPtrs[(int)fieldId] = fieldId switch
            {
                ParameterFieldId.RegisterID => new UintDataPoint(),
                ParameterFieldId.ParameterName => new StringDataPoint(),
                ParameterFieldId.UserID => new HumanIdDataPoint(UserId.New),
                ParameterFieldId.CurrentValue => new SelectionDataPoint(),
                ParameterFieldId.DefaultValue => new SelectionDataPoint(),
                ParameterFieldId.MenuCode => new MultiUriDataPoint(),
                _ => DataPoint.EmptyPoint,
            };
        }

        return dataPtrs.ToImmutableArray();
    }

    /// <summary>
    /// The getter reads the list from the current value data point. The setter gives that same list
    /// instance to every SelectionDataPoint, so in this layout current and default share one list.
    /// </summary>
    internal virtual SelectionList? Selections
    {
        get => ((SelectionDataPoint)DataPoints[(int)ParameterFieldId.CurrentValue]).Selections;
        set => PopulateSelectionDataPoints(value);
    }

    protected void PopulateSelectionDataPoints(SelectionList? selections)
    {
        foreach (var dataPoint in DataPoints.OfType<SelectionDataPoint>())
        {
            dataPoint.Selections = selections;
        }
    }

    protected override async ValueTask<Register> PopulateFromProto(IQ3Com com, Response_Parameter_Info register, CancellationToken token)
    {
        // Because this is never null, only the register's oneof case decides the outcome. Any type
        // other than MSelectionInfo returns the record unchanged, without contacting the drive.
        return this switch
        {
            { } when register is { ParameterTypeCase: Response_Parameter_Info.ParameterTypeOneofCase.MSelectionInfo } =>
                await PopulateFromProto(com, register.MSelectionInfo, token),
            _ => this
        };
    }

    private async ValueTask<Register> PopulateFromProto(IQ3Com com, Response_Selection_Parameter_Info parameterSelectionInfo, CancellationToken token)
    {
        await foreach (var rsi in GetSelections(com, parameterSelectionInfo.MSelectionCount, token))
        {
            // Entries the drive reports as not found are skipped, so a count of 5 with one miss
            // leaves 4 selections.
            if (rsi.MSelectionWasFound)
            {
                // Add changes, in place, the list held by the current value data point.
                Selections!.Add(new Selection.BasicSelection(rsi.MSelectionValue, rsi.MSelectionText.Value));
            }
        }

        // This self-assignment runs the virtual setter, which copies the list to every selection
        // data point and lets an override such as the password record convert it.
        Selections = Selections!;

        return this;
    }

    private async IAsyncEnumerable<Response_Selection_Info> GetSelections(IQ3Com com, uint selectionCount, [EnumeratorCancellation] CancellationToken token)
    {
        // Requests run one at a time, with one round trip per index; a count of 0 yields nothing.
        for (uint i = 0; i < selectionCount; i++)
        {
            System.Diagnostics.Trace.WriteLine($"Requesting Selection: {i} for Register: {RegisterID}");
            var result = await com
                .WriteRead<Request_Selection_Info, Response_Selection_Info>(new() {MParameterGuidId = RegisterID, MSelectionIndex = i}, token);

            yield return result;
        }
    }

    internal override ValueTask<string?> TryWriteStringValue(IQ3Com com, string value, CancellationToken token)
    {
        // Because && binds tighter than ||, a selection matches when ShowValueWithText is set and
        // Text equals the input, or when text equals it. The first match is written; with no
        // match, the formatted error message is returned and nothing is written.
        return Selections!.FirstOrDefault(x => x.ShowValueWithText && x.Text == value ||
                                               x.text == value) is { } selection
            ? WriteRegister(com, selection.Value, token)
            : ValueTask.FromResult<string?>(string.Format(MagExplorer.Resources.Resources.SharedErrors.InvalidValueForSelectionParameter0, value));
    }

    internal override bool IsValueValid(uint value, out string? errorString)
    {
        // Only exact value membership counts; for example, with selections 0, 1 and 3, a value of
        // 2 gets the invalid-selection message.
        if (Selections!.Any(x => x.Value == value))
        {
            errorString = null;
            return true;
        }

        errorString = MagExplorer.Resources.Resources.SharedErrors.ParameterValueInvalidSelection;
        return false;
    }

    public override bool Validate()
    {
        // The parameter is valid only while its current value does not carry the InvalidSelection
        // attribute.
        return !DataPoints[(int)ParameterFieldId.CurrentValue].Attributes.HasFlag(DataPoint.DataAttributes.InvalidSelection);
    }
}
