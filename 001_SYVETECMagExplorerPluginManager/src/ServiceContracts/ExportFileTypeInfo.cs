/*
 * Immutable value pairing a file type's display name with its extension.
 */
namespace SYVETEC.MagExplorer.PluginManager.ServiceContracts;

public readonly record struct ExportFileTypeInfo(string FileTypeName, string FileExtension);
