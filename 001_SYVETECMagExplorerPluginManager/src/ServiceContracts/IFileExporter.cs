/*
 * An exporter reports which file model types it supports, writes a file model to an output file,
 * and describes its export file type.
 */
using System.Threading.Tasks;

using SYVETEC.MagExplorer.PluginManager.Models;

namespace SYVETEC.MagExplorer.PluginManager.ServiceContracts
{
    public interface IFileExporter
    {
        bool SupportsFile<T>() where T : IFileModel;

        Task ExportFile(IFileModel file, System.IO.FileInfo outputFile);

        ExportFileTypeInfo ExportFileType { get; }
    }
}
