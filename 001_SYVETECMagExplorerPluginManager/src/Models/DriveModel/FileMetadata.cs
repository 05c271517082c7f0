/*
 * Immutable value record holding which application created and last modified a stored file, when,
 * with which assembly information, and its version.
 */
namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel;

public readonly record struct FileMetadata(ApplicationMetadata DriveFactoryId, ApplicationMetadata ModifiedDriveFactoryId, Guid FileId, DateTime CreationTime, DateTime ModifiedTime,
                                           string CreationAssemblyInformation, string UpdateAssemblyInformation, int FileVersion)
{
    public const string FileInfoFileName = "FileInfo.json";
}
