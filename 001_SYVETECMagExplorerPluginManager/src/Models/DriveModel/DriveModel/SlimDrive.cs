/*
 * A lightweight drive connection that, as a service subscription, is handed out by a ComService
 * and unsubscribes on disposal; derived classes read and write single registers addressed by a
 * parameter path.
 */
using System.Threading;
using System.Threading.Tasks;
using SYVETEC.MagExplorer.PluginManager.Coms;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel; 

public abstract class SlimDrive : ComServiceSubscription
{
    public abstract Task<string> WriteRegisterToDrive(Uri parameterPath, string value, bool rawValue, CancellationToken cancellation = default);
    public abstract Task<string> ReadFirmwareVersion(Uri parameterPath, CancellationToken cancellation = default);
    public abstract ValueTask<DataRow> ReadRegisterFromDrive(Uri parameterPath, CancellationToken cancellation = default);
}
