/*
 * Base contract for a loaded file: its metadata, the exporters that can write it out, and
 * disposal.
 */
namespace SYVETEC.MagExplorer.PluginManager.Models
{
    using System;
    using System.Collections.Generic;

    using SYVETEC.MagExplorer.PluginManager.Models.DriveModel;
    using SYVETEC.MagExplorer.PluginManager.ServiceContracts;

    public interface IFileModel : IDisposable
    {
        FileMetadata FileMetadata { get; }

        IReadOnlyList<IFileExporter> Exporters { get; }
    }
}
