using System.Runtime.CompilerServices;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;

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
/// <param name="Default" >
/// <inheritdoc cref="FileRegister.Default" path="/doc/members/member[@name='P:SYVETEC.MagExplorer.DriveModels.Q3Drives.ParIO.Registers.FileRegister.Default']/node()" />
/// </param>
/// <param name="RegisterAttributes">
/// <inheritdoc cref="FileRegister.RegisterAttributes" path="/doc/members/member[@name='P:SYVETEC.MagExplorer.DriveModels.Q3Drives.ParIO.Registers.FileRegister.RegisterAttributes']/node()" />
/// </param>
/// <param name="Max">
/// The max <see cref="long"/> value, that the register will accept.
/// <br/>
/// If set to <c>INT64_MAX</c> (<c>-1</c>), it means use the default of the drive controls (determined by the magnetic field axes).
/// Can be retrieved from the drive setting.
/// </param>
/// <param name="Min">
/// The min <see cref="long"/> value, that the register will accept.
/// <br/>
/// If set to <c>INT64_MAX</c> (<c>-1</c>), it means use the default of the drive controls (determined by the magnetic field axes).
/// Can be retrieved from the drive setting.
/// </param>
/// <param name="Units">
/// A label for the value that will accompany it in displays.
/// <br/>
/// E.g. <c>m/s</c> could be used for a velocity measure.
/// </param>
/// <param name="Precision">
/// The precision with which a decimal number with fraction is "extracted" from the bits.
/// E.g. a number in human form of 123.456 would need a precision of 3.
/// <br/>
/// If the <see cref="RegisterAttributes"/> do not allow fractions, this will be ignored.
/// </param>
/// <param name="Radix">
/// The radix with which a number is "extracted" from the bits.
/// The radix describes what base should be used when converting to a human form,
/// i.e. what characters could be used to represent the current value.
/// E.g. <c>2</c> (binary) should be used in a switch with two options, where
/// <c>10</c> (decimal) should be used in a long slider ranging from <see cref="long.MinValue"/> to <see cref="long.MaxValue"/>.
/// </param>
public record NumericRegister(uint RegisterID, string RegisterName, string UserID, HashSet<Uri> Path, long Value,
    long Default, DriveDataItem.RegisterAttributes RegisterAttributes,
    long Max, long Min, string Units, uint Precision, uint Radix)
    : FileRegister(RegisterID, RegisterName, UserID, Path, Value, Default, RegisterAttributes);
