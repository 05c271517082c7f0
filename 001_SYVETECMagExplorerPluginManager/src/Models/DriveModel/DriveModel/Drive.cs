using System.IO;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using PluginManager.Coms.Profile;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.MenuTree;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.ParameterWriting;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint;
using DataPoint = SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint.DataPoint;
using FilterAndSort = SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.Table.FilterAndSortInstructions;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel; 

/**
 * <summary>
 * This is an abstract class that defines the contract between the the MagExplorer app and at device "driver".
 *
 * The class also defines fields that are not specific to the drives, but useful in all scenarios:
 *  * CreationTime
 *  * Name
 *  * Id
 *  * FileSystemFile
 * </summary>
 **/
public abstract class Drive : IFileModel, IDisposable
{
    /// <summary>
    /// Base for every device model: it exposes parameters, menu tree, export metadata and
    /// persistence, and owns disposal.
    /// </summary>
    public readonly DateTime CreationTime;
        
    public Guid Id { get; private set; }
    public string Name;

    #region Protected

    protected Drive(DateTime creation)
    {
        CreationTime = creation;
        Id = Guid.NewGuid();
        // The "N" format gives 32 hex digits without hyphens, while the constructor below keeps
        // the hyphenated default format, so names differ in form by constructor.
        Name = Id.ToString("N");
    }

    /// <summary>
    /// Used when restoring a known identity, so Id is kept instead of generated.
    /// </summary>
    protected Drive(DateTime creation, Guid id)
    {
        CreationTime = creation;
        Id = id;
        Name = Id.ToString();
    }
    #endregion

    #region Abstract properties

    public abstract string DriveVersion { get; }

    /**
     * <summary> 
     * Defines a sequence of key-value pairs to be written by the exporters at a top of every output.
     * </summary>
     * <remarks>
     * The values are intended to denote dates or other important context, for example:
     * Date: 20/10/2023
     * ...
     * </remarks>
     */
    public abstract IEnumerable<IEnumerable<ExportMetadataItem>> ExportMetadata { get; }

    /**
     * <summary>
     * Indicates whether the values in the <see cref="Parameters"/> differ from the values stored on the storage media.
     * Used to show the unsaved changes dialog.
     * </summary>
     **/
    public abstract bool ChangedSinceLoad { get; }

    /**
     * <summary>
     * Serializes the model to the file and marks the drive as unchanged (<see cref="ChangedSinceLoad"/> should be set
     * to <c>false</c> after a call to this method).
     * </summary>
     */
    public abstract Task SaveFileAsync(FileInfo file);
    /// <summary>
    /// The exporters read Header to pick visible columns, and the index of each column must match
    /// the data point positions in each parameter row.
    /// </summary>
    public abstract HeaderRow Header { get; }
    public abstract MenuNode MenuTree { get; }
    /// <summary>
    /// Each DataRow's DataPoints are read by index against Header.Columns.
    /// </summary>
    public abstract Table Parameters { get; }
    public abstract FileMetadata FileMetadata { get; }
    /// <summary>
    /// Each file type the drive can be written to is listed here.
    /// </summary>
    public abstract IReadOnlyList<IFileExporter> Exporters { get; }

    #endregion

    #region Abstract methods

    /**
     * <summary>
     * Provides access to the parameter item if the table has such an item. If it does not, return <c>false</c>.
     * </summary>
     * <param name="parameterPath">A unique path to the item</param>
     * <param name="item">On success - the item contained in the table.</param>
     * <returns><c>true</c> on success</returns>
     **/
    public abstract bool GetParameter(Uri parameterPath, out DataRow item);

    /**
     * <summary>
     * A function to signal to the driver whether this driver is compatible with the device it is being controlling.
     * </summary>
     * <param name="com">A communication channel seized for the purposes of advertising and/or device profile read.</param>
     * <param name="reporter">A progress tracker for eventual UI notifications</param>
     * <param name="cancellation">Cooperative cancellation token</param>
     * <remarks>If this delegate returns a non-successfull result, the UI notifies the user that the write operation failed.
     * If the user than attempts to confirm, this delegate will not be called and the write attempt will be emitted on 
     * a best-effort basis. If this drive does not implement the logic the devices to assess compatibility, always return
     * the <see cref="Success"/>.</remarks>
     **/
    public abstract Task<IWriteCompatibilityReport> WriteRegistersToDrive(ComProfile com, TaskProgressReporterBuilder reporter, CancellationToken cancellation = default);

    /**
     * <summary>
     * Flags the driver for disposal.
     * </summary>
     * <param name="disposing">Whether the object isn't finalized.</param>
     * <remarks>If there are any unmanaged resources, you have to implement finalizer as per
     * <see href="https://docs.microsoft.com/en-us/dotnet/api/system.idisposable.dispose?view=net-6.0">this article</see>
     * </remarks>
     **/
    protected abstract void Dispose(bool disposing);

    #endregion

    #region Value semantics

    /**
     * <summary>
     * Flags the driver for disposal and calls the <see cref="GC.SuppressFinalize"/> method.
     * See <see href="https://docs.microsoft.com/en-us/dotnet/api/system.idisposable.dispose?view=net-6.0">this article</see>
     * for details.
     * </summary>
     */
    public void Dispose()
    {
        // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
        Dispose(true);
        // Suppressing finalization is harmless when no finalizer exists, and it spares derived
        // types that add one a second cleanup pass.
        GC.SuppressFinalize(this);
    }
    #endregion
}
