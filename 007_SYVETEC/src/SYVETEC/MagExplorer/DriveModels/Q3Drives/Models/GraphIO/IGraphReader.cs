/*
 * Declares two ways of reading a graph file over a Q3 connection. Both take a reporter builder and
 * a token that defaults to none.
 */
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Utilities.Utilities;
using System.Buffers.Binary;
using System.IO.Compression;
using System.Threading;
using System.Threading.Tasks;
using static SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.GraphIO.Q3GraphFile.DataSet;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.GraphIO;

internal interface IGraphReader
{
    /// <summary>
    /// Completes without a result.
    /// </summary>
    Task ReadGraphFileNoOpen(IQ3Com com, TaskProgressReporterBuilder reporter, CancellationToken token = default);
    /// <summary>
    /// Yields the Q3GraphFile it read.
    /// </summary>
    Task<Q3GraphFile> ReadGraphFileOpen(IQ3Com com, TaskProgressReporterBuilder reporter, CancellationToken token = default);
}
