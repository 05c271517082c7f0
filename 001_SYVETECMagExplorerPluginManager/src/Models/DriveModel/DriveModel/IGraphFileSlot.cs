/*
 * Describes one graph file slot with a timestamp and a title. A slot reads a graph file from disk,
 * with progress reporting, into a disposable reference handle.
 */
namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel
{
    using System;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;

    using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
    using SYVETEC.MagExplorer.Utilities.Utilities;

    public interface IGraphFileSlot
    {
        DateTime TimeStamp { get; }

        string TitleLabel { get; }

        string TitleValue { get; }

        Task<IDisposableReferenceHandle<IGraphFile>> ReadGraphFileAsync(FileInfo file, TaskProgressReporterBuilder reporter, CancellationToken token);
    }
}
