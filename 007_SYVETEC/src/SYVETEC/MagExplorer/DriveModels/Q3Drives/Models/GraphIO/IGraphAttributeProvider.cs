/*
 * Declares the async contract that produces the attribute section of a Q3 graph file. Given a
 * drive connection, a graph file slot, a progress reporter and a cancellation token, it yields
 * three read-only lists of graph field data.
 */
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO.Compression;
using System.Threading;
using System.Threading.Tasks;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveDataItem;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Utilities.Utilities;
using Q3.DriveDataItem;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.GraphIO;
//Graph Attributes portion of Q3 Graph file
internal interface IGraphAttributeProvider
{
    /// <summary>
    /// The result is a named tuple, so callers pick each group by name (CommonFields,
    /// ControlFields, OemFields) rather than by position.
    /// </summary>
    Task<(IReadOnlyList<GraphFileFieldData> CommonFields, IReadOnlyList<GraphFileFieldData> ControlFields, IReadOnlyList<GraphFileFieldData> OemFields)> GetFiedAttributes
                                                       (IQ3Com com, Q3GraphFileSlot slot,
                                                       TaskProgressReporter reporter,
                                                       CancellationToken token);
}
