using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;

namespace SYVETEC.MagExplorer.GUI.Design;

/// <summary>
/// Dummy DataSet for the design view.
/// </summary>
internal class DesignDigitalDataSet : IGraphFile.IDataSet.IDigitalDataSet
{
    public string DataSetName { get; } = "Digital Data Set";
    public IEnumerable<byte> DataPoints => _dataPoints;
    private readonly List<byte> _dataPoints = [];

    /// <param name="numberOfPoints">The number of data points to display.</param>
    public DesignDigitalDataSet(int numberOfPoints)
    {
        Random rand = new();
        for (var i = 0; i < numberOfPoints; i++)
        {
            // Next(0, 2) returns only 0 or 1.
            _dataPoints.Add((byte)(rand.Next(0, 2)));       // Digital DataSets are 1 or 0
        }
    }
}
