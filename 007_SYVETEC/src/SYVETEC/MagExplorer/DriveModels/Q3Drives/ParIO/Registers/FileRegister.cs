using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint.SelectionJsonConverters;
using Convert = System.Convert;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.ParIO.Registers;

/// <summary>
/// Represents an abstract register stored in the drive file.
/// </summary>
/// <param name="RegisterID">
/// The unique 4-Byte ID, that identifies the requested parameter register.
/// Eg. <i>0x1007</i>.
/// </param>
/// <param name="RegisterName">
/// The humanly readable name of the register.
/// It can be ignored and will usually be discovered once the drive is connected.
/// <br/>
/// Eg. <i>Target-velocity:1</i>.
/// </param>
/// <param name="UserID">
/// The ID of the user associated with the constructed register.
/// It can be ignored, could be used to identify users in the future.
/// <br/>
/// Eg. <i>"myUserMachine"</i>.
/// </param>
/// <param name="Path">
/// The unique paths, each a <see cref="Uri"/>, that identify a register.
/// <br/>
/// Eg. <i>/MotorData/SpeedRegulationMotorSide/nmin_soll</i><br/>and<br/><i>/Position/PEM/speedLimit.nDynamic</i>.
/// </param>
/// <param name="Value">
/// The decoder output.
/// <br/>
/// The value in bits that was extracted from the file.
/// Its internal meaning is determined by the utilized <see cref="ParIO.Registers"/>.
/// </param>
/// <param name="Default">
/// The default value of the decoded number sequence.
/// It is the value when the drive has its settings reset or is started for the first time.
/// </param>
[PolymorphicJsonDerivedType(typeof(NumericRegister), nameof(NumericRegister))]
[PolymorphicJsonDerivedType(typeof(SelectionRegister), nameof(SelectionRegister))]
[PolymorphicJsonDerivedType(typeof(StringRegister), nameof(StringRegister))]
[PolymorphicJsonDerivedType(typeof(SecretSelectionRegister), nameof(SecretSelectionRegister))]
[PolymorphicJsonDerivedType(typeof(DateTimeRegister), nameof(DateTimeRegister))]
[JsonConverter(typeof(RootPolymorphicJsonConverter<FileRegister>))]
[PolymorphicJsonConverterFallback<FileRegister>(typeof(DefaultParIO))]
public record FileRegister(uint RegisterID, string RegisterName, string UserID, HashSet<Uri> Path,
    long Value, long Default, DriveDataItem.RegisterAttributes RegisterAttributes);

/// <inheritdoc cref="IPolymorphicJsonConverterFallback{T}"/>
internal class DefaultParIO : IPolymorphicJsonConverterFallback<FileRegister>
{
    /// <summary>
    /// Builds a plain FileRegister from JSON whose type discriminator matched no derived register.
    /// A missing RegisterID, Value or Default reads as 0, and a missing name, user ID or path
    /// becomes empty.
    /// </summary>
    public FileRegister Parse(JsonNode json)
    {
        // A JSON array or value makes AsObject throw InvalidOperationException, so the
        // JsonException alternative only serves a null result.
        JsonObject jsonObject = json.AsObject() ?? throw new JsonException();
        // The register is forced to read-only with factory access whatever the file says. Only the
        // ControlModes bits of the stored attributes are kept, because & binds tighter than |. For
        // example, stored ReadOnly-free attributes with a control mode set keep just that control
        // mode plus the two forced flags.
        return new FileRegister(
            RegisterID: jsonObject["RegisterID"].Deserialize<uint>(),
            RegisterName: jsonObject["RegisterName"].Deserialize<string>() ?? "",
            UserID: jsonObject["UserID"].Deserialize<string>() ?? "",
            Path: jsonObject["Path"].Deserialize<HashSet<Uri>>() ?? [],
            Value: jsonObject["Value"].Deserialize<long>(),
            Default: jsonObject["Default"].Deserialize<long>(),
            RegisterAttributes: DriveDataItem.RegisterAttributes.ReadOnly |
                                DriveDataItem.RegisterAttributes.FactoryAccess |
                                jsonObject["RegisterAttributes"].Deserialize<DriveDataItem.RegisterAttributes>() &
                                DriveDataItem.RegisterAttributes.ControlModes
        );
    }
}
