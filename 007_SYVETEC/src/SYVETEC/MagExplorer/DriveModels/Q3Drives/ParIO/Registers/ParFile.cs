using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.ParIO.Registers;

/// <summary>
/// Represents the information retrieved from a <c><see cref="Q3ParamMetadata"/>.par</c> or <c>UserParameter.par</c> file.
/// </summary>
/// <param name="Metadata">
/// Information about the drive/motor combo the <see cref="Registers"/>.
/// </param>
/// <param name="Registers">
/// A list of known register IDs, that the <see cref="DriveInformation"/> contained.
/// Each is associated with a value (bits) in the file.
/// </param>
/// <param name="MenuTree">
/// An abstract internal representation of a menu spec that is structured to be displayed in a flat fashion, IE a table.
/// </param>
internal record ParFile(Q3ParamMetadata Metadata, IReadOnlyList<FileRegister> Registers,
    Q3MenuNode MenuTree);
