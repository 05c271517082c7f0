namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint
{

    /// <summary>
    /// Passes the old and new point so a handler can compare them.
    /// </summary>
    public delegate void DataPointChanged(DataPoint old, DataPoint dp);

    /// <summary>
    /// Checks a data point's value against its current context.
    /// </summary>
    public interface IDataPointValidator
    {
        /// <summary>
        /// Determines if <paramref name="newData"/> is valid in the current context of the <paramref name="dp"/> datapoint
        /// </summary>
        bool ValidateNew(DataPoint dp, string newData);

        /// <summary>
        /// Determines if the current contents of <paramref name="dp"/> is valid.
        /// </summary>
        bool ValidateCurrent(DataPoint dp);


    }
}
