/*
 * One export metadata pair, each half tied to an optional column.
 */
namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel; 

public readonly record struct ExportMetadataItem(ulong? KeyColumn, ulong? ValueColumn, string Key, string Value);
