/*
 * Supplies one shared empty register, created lazily on first access, whose every field holds the
 * empty data point, is readable by everyone and has no menu path. It passes validation, rejects
 * every value with an empty error string and answers writes with a shared error message.
 */
using System;
using System.Collections.Immutable;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using com.syvetec.q3.serial_com.features.parameter_information;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveDataItem;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint;
using SYVETEC.MagExplorer.Resources.Resources;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.DriveDataItem;

internal record EmptyRegister : Register
{
    private EmptyRegister()
        : base(
            DataPoints: BuildDataPointList(),
            Access: AccessData.EveryoneReadOnly,
            Path: [])
    { }

    private static readonly Lazy<EmptyRegister> _instance = new(() => new EmptyRegister());
    public static EmptyRegister Instance => _instance.Value;

    private static IImmutableList<DataPoint> BuildDataPointList()
    {

        var size = ParameterFieldIdLists.FieldIDs.Count();
        // The rented array may be longer than size, so only its first size slots are used. The
        // finally block returns the array to the pool even when building fails.
        var array = InitArrayPool.Rent(size);
        try
        {
            return BuildDataPointList(array, size);
        }
        finally
        {
            InitArrayPool.Return(array);
        }
    }

    private static IImmutableList<DataPoint> BuildDataPointList(DataPoint[] array, int size)
    {
        var span = new Span<DataPoint>(array, 0, size);
        foreach (ParameterFieldId columnEntryKey in ParameterFieldIdLists.FieldIDs)
        {
            // Each field ID, cast to int, must be below size, or the span indexer throws.
            span[(int)columnEntryKey] = EmptyDataPoint.Instance;
        }

        // The span is copied into a new immutable array, so the result stays intact after the
        // rented array goes back to the pool.
        return span.ToImmutableArray();
    }

    public override bool Validate() => true;


    /// <summary>
    /// The drive response is ignored and the singleton itself is returned.
    /// </summary>
    protected override ValueTask<Register> PopulateFromProto(IQ3Com com, Response_Parameter_Info register, CancellationToken cancellation)
        => ValueTask.FromResult((Register)Instance);

    internal override bool IsValueValid(uint value, out string errorString)
    {
        errorString = "";
        return false;
    }

    internal override ValueTask<string> TryWriteStringValue(IQ3Com com, string value, CancellationToken token)
        => ValueTask.FromResult(SharedErrors.ParameterDoesNotSupportWriting);
}
