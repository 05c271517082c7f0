using SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel;
using System.Buffers.Text;
using System;
using System.Text.Json.Serialization;
using System.Text.Json;
using System.Collections.Generic;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveDataItem;

/// <summary>
/// Raised with the freshly read register and the register it is being compared against, in that
/// order.
/// </summary>
internal delegate void DataRowWithCompareChanged(Register newReg, Register compareReg);

/// <summary>
/// Represents different parameter attributes in the register in Hexadecimal.
/// </summary>
[Flags]
[JsonConverter(typeof(RegisterAttributesJsonConverter))]
public enum RegisterAttributes : ulong
{
    None = 0,
    //Control Modes
    /// <summary>
    /// Indicates whether the parameter is visible in DC control mode.
    /// </summary>
    VisibleInDC = 0x000000001,
    /// <summary>
    /// Indicates whether the parameter is visible in Inducation Open Loop control mode.
    /// </summary>
    VisibleInIOL = 0x000000002,
    /// <summary>
    /// Indicates whether the parameter is visible in Induction Closed Loop control mode.
    /// </summary>
    VisibleInICL = 0x000000004,
    /// <summary>
    /// Indicates whether the parameter is visible in Permanent Magnet control mode.
    /// </summary>
    VisibleInPM = 0x000000008,
    /// <summary>
    /// Indicates whether the parameter is visible in Auto Tune control mode.
    /// </summary>
    VisibleInAF = 0x000000010,
    /// <summary>
    /// Indicates that the parameter is read-only.
    /// </summary>
    ReadOnly = 0x000000020,

    /// <summary>
    /// Indicates that the parameter requires (DTM) User access authorization level.
    /// </summary>
    UserAccess = 0x00000040,
    /// <summary>
    /// Indicates that the parameter require (DTX/DTMX) Engineer access authorization level.
    /// </summary>
    EngineerAccess = 0x00000080,
    /// <summary>
    /// Indicates that the parameter require (DTF/DTA) Factory access authorization level.
    /// </summary>
    FactoryAccess = 0x00000100,
    /// <summary>
    /// mask for all control modes
    /// </summary>
    ControlModes = VisibleInDC | VisibleInIOL | VisibleInICL | VisibleInPM | VisibleInAF,
}

/// <summary>
/// Reads and writes RegisterAttributes as a JSON array of member names rather than as a number, so
/// the stored file stays readable and survives reordering of bit values.
/// </summary>
internal class RegisterAttributesJsonConverter : JsonConverter<RegisterAttributes>
{
    /// <summary>
    /// An empty array yields zero, meaning no visibility and no access flags. Duplicate names are
    /// harmless because they are combined with OR.
    /// </summary>
    public override RegisterAttributes Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // 1) Must start with an array
        if (reader.TokenType != JsonTokenType.StartArray)
            throw new JsonException("Expected array of string names.");

        // 2) Collect the names into a list
        var names = new List<string>();
        // The reader is positioned on StartArray on entry and must be left on the matching
        // EndArray on return, or the serializer fails on the next token.
        while (reader.Read())
        {
            if (reader.TokenType == JsonTokenType.EndArray)
                break;

            if (reader.TokenType != JsonTokenType.String)
                throw new JsonException($"Unexpected token {reader.TokenType} in flags array.");

            // The token was just checked to be a string, so GetString cannot return null here.
            names.Add(reader.GetString()!);
        }

        // 3) Pack them into your ulong‐backed flag enum
        RegisterAttributes combined = default;
        foreach (var name in names)
        {
            // Matching is case sensitive, so "readonly" is rejected while "ReadOnly" is accepted.
            // TryParse also accepts numeric strings such as "32", which pass through as raw bits.
            if (!Enum.TryParse<RegisterAttributes>(name, ignoreCase: false, out var val))
                throw new JsonException($"'{name}' is not a valid {typeToConvert.Name}.");
            combined |= val;
        }

        return combined;
    }

    /// <summary>
    /// The output can hold ControlModes as well as its five members, because the mask is a declared
    /// member and matches whenever all five bits are set. Reading that array back gives the same
    /// value.
    /// </summary>
    public override void Write(Utf8JsonWriter writer, RegisterAttributes value, JsonSerializerOptions options)
    {
        // 1) Start array
        writer.WriteStartArray();

        // 2) For each flag bit actually set, write its name
        //    Enum.GetValues returns each declared member, whether single-bit or combo:
        foreach (RegisterAttributes flag in Enum.GetValues(typeof(RegisterAttributes)))
        {
            // skip zero‐value
            if (flag == 0) continue;

            // Bits set in the value but not declared on any member are dropped silently. For
            // example, 0x200 is written as an empty array.
            if ((value & flag) == flag)
                writer.WriteStringValue(flag.ToString());
        }

        // 3) End array
        writer.WriteEndArray();
    }
}
