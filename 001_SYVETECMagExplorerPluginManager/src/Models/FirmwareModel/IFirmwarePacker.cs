/*
 * Declares a firmware packer plugin component. It builds a package from a manifest file into an
 * output file using a private key, or re-signs the files in an existing archive with a private
 * key.
 */
using System.Buffers.Binary;
using System.Collections.Immutable;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Models.licenses;
using SYVETEC.MagExplorer.Utilities.Security;

namespace SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel
{
    public interface IFirmwarePacker : IPluginComponent
    {
        Task PackFromManifest(System.IO.FileInfo file, System.IO.FileInfo outputFile, IPrivateKey privateKey);

        Task ResignFiles(SYVETEC.MagExplorer.Utilities.Utilities.IArchive file, IPrivateKey privateKey);
    }
}
