/*
 * Declares the contract that turns an archive into a Q3GraphFile, with cancellation.
 */
using SYVETEC.MagExplorer.Utilities.Utilities;
using System.Threading;
using System.Threading.Tasks;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.GraphIO
{
    internal interface IGraphFileReader
    {
        /// <summary>
        /// The zip parameter is an IArchive.
        /// </summary>
        Task<Q3GraphFile> ReadGraphFileFile(IArchive zip, CancellationToken token);
    }
}
