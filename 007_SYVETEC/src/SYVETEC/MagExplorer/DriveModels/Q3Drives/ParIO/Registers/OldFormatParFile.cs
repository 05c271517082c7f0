/*
 * Declares an obsolete internal record holding only file metadata.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.ParIO.Registers;

/// <summary>
/// Each use of this record raises a compiler warning.
/// </summary>
[Obsolete("Last used in 3.0.0-internal5")]
internal record OldFormatParFile(FileMetadata Metadata);
