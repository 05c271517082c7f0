namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable
{
    using System;

    using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint;
    using SYVETEC.MagExplorer.Utilities.Utilities;

    /// <summary>
    /// Raised without arguments when a row changes as a whole.
    /// </summary>
    public delegate void DataRowChanged();
    /// <summary>
    /// Passes the row together with the point's old and new value, so a handler can compare them.
    /// </summary>
    public delegate void DataRowDataChanged(DataRow row, DataPoint old, DataPoint dp);

    /// <summary>
    /// Represents a single row in  <see cref="DataTable" />. Collection of <see cref="DataPoint">DataPoints</see>.
    /// </summary>
    public interface ISimpleDataPointUIRow : ICustomEqualityComparer<ISimpleDataPointUIRow>, ISimpleDataPointUIElement, INotifyChanged, ISupportExport
    {
        /// <summary>
        /// Fires when a row is visible and we need to pull the data from the board.
        /// </summary>
        event Action UpdateData;
    }

    /// <summary>
    /// Row that also keeps earlier versions of itself for a popup.
    /// </summary>
    public interface IDataRowHistory
            : ISimpleDataPointUIRow, ICustomEqualityComparer<IDataRowHistory>, ISimpleDataPointUIElement, INotifyChanged, ISupportExport
    {
        ReadOnlyObservableList<IDataRowHistory> PopupCollection { get; }
    }

    /// <summary>
    /// Represents a single row in  <see cref="DataTable" />. Collection of <see cref="DataPoint">DataPoints</see>.
    /// </summary>
    public interface DataRow : ISimpleDataPointUIRow, ICustomEqualityComparer<DataRow>, IDataRowHistory, ISimpleDataPointUIElement, INotifyChanged, ISupportExport
    {
        /// <summary>
        /// Fires when a row is being recycled. Useful if you need to create a snapshot of the row.
        /// </summary>
        event Action RowDirty;
    }
}
