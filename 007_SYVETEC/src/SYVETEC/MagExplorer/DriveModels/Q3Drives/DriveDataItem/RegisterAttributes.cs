/*
 * Defines bit flags for a register's per-mode visibility, read-only state and role access, and
 * converts them to and from JSON as an array of flag names. Reading ORs together every recognized
 * name, and any input that is not an array reads as None.
 */
using System;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization.Metadata;
using System.Linq;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveDataItem
{
    /// <summary>
    /// Each value is a separate bit so that flags combine with OR; nine bits are in use.
    /// </summary>
    [Flags]
    public enum RegisterAttributes : ulong
    {
        None = 0x00L,
        VisibleInDC = 0x01UL,
        VisibleInIOL = 0x02UL,
        VisibleInICL = 0x04UL,
        VisibleInPM = 0x08UL,
        VisibleInAF = 0x10UL,
        ReadOnly = 0x20UL,
        UserAccess = 0x40UL,
        EngineerAccess = 0x80UL,
        FactoryAccess = 0x100UL
    }

    public class RegisterAttributesJsonConverter : JsonConverter<RegisterAttributes>
    {
        public override RegisterAttributes Read(ref Utf8JsonReader reader, Type typeToConvert, 
            JsonSerializerOptions options)
        {
            // A JSON null, a single string or any other non-array yields None instead of throwing.
            if (JsonNode.Parse(ref reader) is not JsonArray jsonArray) return RegisterAttributes.None;

            ulong value = 0;
            foreach (JsonNode node in jsonArray.OfType<JsonNode>())
            {
                // Names that Enum.TryParse does not recognize are skipped, so ["ReadOnly","Bogus"]
                // reads as ReadOnly.
                if (Enum.TryParse(node.ToString(), out RegisterAttributes flag))
                {
                    value |= (ulong)flag;
                }
            }
            
            return (RegisterAttributes)value;
        }

        public override void Write(Utf8JsonWriter writer, RegisterAttributes value, JsonSerializerOptions options)
        {
            writer.WriteStartArray();
            // None is never written, because its AND with any value is zero; ReadOnly|UserAccess
            // writes ["ReadOnly","UserAccess"].
            foreach (RegisterAttributes flag in Enum.GetValues<RegisterAttributes>())
            {
                if ((flag & value) != 0)
                    writer.WriteStringValue(flag.ToString());
            }

            writer.WriteEndArray();
        }
    }
}
