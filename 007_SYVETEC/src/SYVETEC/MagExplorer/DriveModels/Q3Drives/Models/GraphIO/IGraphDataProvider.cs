/*
 * Declares the contract that streams graph file data from the drive for a given slot.
 */
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using System.Collections.Generic;
using System.Threading;
using static SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.GraphIO.Q3GraphFile;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.GraphIO
{
    internal interface IGraphDataProvider
    {
        /// <summary>
        /// It returns an async stream, so items arrive one by one, built with the given DataSet
        /// builder and metadata.
        /// </summary>
        internal IAsyncEnumerable<GraphFileData> GetData(IQ3Com com, DataSet.Builder builder, Q3GraphFileSlot slot, GraphFileMetadata metadata, TaskProgressReporter rep, CancellationToken token);
    }
}
