/*
 * Supplies random signed samples for previewing graphs, stored as longs. The explicit interface
 * member exposes the same values as doubles, converted again on each enumeration rather than kept
 * in a second list.
 */
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;

namespace SYVETEC.MagExplorer.GUI.Design;

/// <summary>
/// Dummy DataSet for the design view.
/// </summary>
internal class DesignSignedDataSet : IGraphFile.IDataSet.ISignedAnalogDataSet
{
    public string DataSetName { get; } = "Signed Data Set";
    public IEnumerable<long> DataPoints => _dataPoints;
    private readonly List<long> _dataPoints = [];

    public string Units => "units";

    IEnumerable<double> IGraphFile.IDataSet.ISignedAnalogDataSet.DataPoints => _dataPoints.Select(x => (double)x);

    public uint Precision => 0;

    /// <param name="numberOfPoints">The number of data points to display.</param>
    public DesignSignedDataSet(int numberOfPoints)
    {
        Random rand = new();
        for (var i = 0; i < numberOfPoints; i++)
        {
            // The upper bound is exclusive, so values fall between -1000 and 999.
            _dataPoints.Add(rand.Next(-1000, 1000));
        }
    }
}
