using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;

namespace SYVETEC.MagExplorer.GUI.Design;

/// <summary>
/// Dummy DataSet for the design view.
/// </summary>
internal class DesignHexDataSet : IGraphFile.IDataSet.IHexDataSet
{
    public string DataSetName { get; } = "Hex Data Set";
    public IEnumerable<ulong> DataPoints => _dataPoints;
    private readonly List<ulong> _dataPoints = [];

    /// <param name="numberOfPoints">The number of data points to display.</param>
    public DesignHexDataSet(int numberOfPoints)
    {
        Random rand = new();
        for (var i = 0; i < numberOfPoints; i++)
        {
            // Values lie in 0 to 0xFFFE, since the upper bound is exclusive.
            _dataPoints.Add((ulong)rand.NextInt64(0xFFFF));
        }
    }
}
