/*
 * Supplies random unsigned samples for previewing graphs. The explicit interface member converts
 * the stored values to doubles each time it is enumerated, and Precision 0 matches their
 * whole-number values.
 */
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;

namespace SYVETEC.MagExplorer.GUI.Design;

/// <summary>
/// Dummy DataSet for the design view.
/// </summary>
internal class DesignUnsignedDataSet : IGraphFile.IDataSet.IUnsignedAnalogDataSet
{
    public string DataSetName { get; } = "Unsigned Data Set";
    public IEnumerable<ulong> DataPoints => _dataPoints;
    private readonly List<ulong> _dataPoints = [];

    public string Units => "units";

    IEnumerable<double> IGraphFile.IDataSet.IUnsignedAnalogDataSet.DataPoints => _dataPoints.Select(x => (double)x);

    public uint Precision => 0;

    /// <param name="numberOfPoints">The number of data points to display.</param>
    public DesignUnsignedDataSet(int numberOfPoints)
    {
        Random rand = new();
        for (var i = 0; i < numberOfPoints; i++)
        {
            // The bound is exclusive, so values run from 0 to 5999.
            _dataPoints.Add((ulong)rand.Next(6000));
        }
    }
}
