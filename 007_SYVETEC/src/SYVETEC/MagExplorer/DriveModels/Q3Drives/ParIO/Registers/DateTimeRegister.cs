using System.Runtime.CompilerServices;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint.SelectionJsonConverters;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.ParIO.Registers;

/// <summary>
/// <inheritdoc cref="ParIO.Registers" path="/doc/members/member[@name='T:SYVETEC.MagExplorer.DriveModels.Q3Drives.ParIO.Registers.Planned.FileRegister']/node()" />
/// </summary>
/// <param name="RegisterID">
/// <inheritdoc cref="FileRegister.RegisterID" path="/doc/members/member[@name='P:SYVETEC.MagExplorer.DriveModels.Q3Drives.ParIO.Registers.FileRegister.RegisterID']/node()" />
/// </param>
/// <param name="RegisterName">
/// <inheritdoc cref="FileRegister.RegisterName" path="/doc/members/member[@name='P:SYVETEC.MagExplorer.DriveModels.Q3Drives.ParIO.Registers.FileRegister.RegisterName']/node()" />
/// </param>
/// <param name="UserID">
/// <inheritdoc cref="FileRegister.UserID" path="/doc/members/member[@name='P:SYVETEC.MagExplorer.DriveModels.Q3Drives.ParIO.Registers.FileRegister.UserID']/node()" />
/// </param>
/// <param name="Path">
/// <inheritdoc cref="FileRegister.Path" path="/doc/members/member[@name='P:SYVETEC.MagExplorer.DriveModels.Q3Drives.ParIO.Registers.FileRegister.Path']/node()" />
/// </param>
/// <param name="Value">
/// <inheritdoc cref="FileRegister.Value" path="/doc/members/member[@name='P:SYVETEC.MagExplorer.DriveModels.Q3Drives.ParIO.Registers.FileRegister.Value']/node()" />
/// </param>
/// <param name="RegisterAttributes">
/// <inheritdoc cref="FileRegister.RegisterAttributes" path="/doc/members/member[@name='P:SYVETEC.MagExplorer.DriveModels.Q3Drives.ParIO.Registers.FileRegister.RegisterAttributes']/node()" />
/// </param>
public record DateTimeRegister(uint RegisterID, string RegisterName, string UserID, HashSet<Uri> Path, long Value,
    DriveDataItem.RegisterAttributes RegisterAttributes)
    : FileRegister(RegisterID, RegisterName, UserID, Path, Value, 0, RegisterAttributes);
