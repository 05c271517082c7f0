/*
 * Converts SecretSelectionRegister to and from JSON by moving Value and Default out of the plain
 * object into a single base64-encoded "$data" property. On read, that property is decoded and its
 * fields are grafted back before normal deserialization.
 */
using SYVETEC.MagExplorer.DriveModels.Q3Drives.ParIO.Registers;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Utilities;
using SYVETEC.MagExplorer.Utilities.Utilities.PolymorphicSerializer;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint.SelectionJsonConverters;

internal class SecretSelectionRegisterJsonConverter : PolymorphicChildJsonConverter<FileRegister, SecretSelectionRegister>
{
    private const string DataFieldName = "$data";
    private const string DataValueFieldName = nameof(SecretSelectionRegister.Value);
    private const string DataDefaultFieldName = nameof(SecretSelectionRegister.Default);
    protected override SecretSelectionRegister? Read(JsonObject obj, JsonSerializerOptions options)
    {
        // Decode Creds and Remove from JsonObject
        string? base64Str = "";
        if (obj.TryGetPropertyValue(DataFieldName, out var node))
        {
            base64Str = node?.GetValue<string>() ?? "";
        }
        // A missing, null or empty "$data" property yields null rather than a register without
        // values.
        if (string.IsNullOrEmpty(base64Str))
            return null;
        // FromBase64String throws FormatException on malformed input, and "$data" is removed so
        // that only the decoded fields reach the deserializer.
        byte[] data = Convert.FromBase64String(base64Str);
        obj.Remove(DataFieldName);
        var credentials = JsonNode.Parse(data)?.AsObject();
        if (credentials is null)
            return null;

        // Decode into JsonObject and graft onto obj
        foreach (var (key, value) in credentials)
        {
            // DeepClone is needed because a JsonNode can belong to only one parent; decoded keys
            // overwrite any plain properties with the same name.
            obj[key] = value?.DeepClone();
        }

        return obj.Deserialize<SecretSelectionRegister>(options);
    }
    protected override JsonObject Write(SecretSelectionRegister? value, JsonSerializerOptions options)
    {
        if (value is not SecretSelectionRegister ssr)
            throw new JsonException();

        // Serialize Register
        if (JsonSerializer.SerializeToNode(ssr, options)?.AsObject() is not JsonObject obj)
            throw new JsonException();

        // Remove Value & Defaults
        if (!obj.Remove(DataValueFieldName) || !obj.Remove(DataDefaultFieldName))
            throw new JsonException();

        // Create DataCreds to encode
        using var stream = new MemoryStream();
        // Disposing the writer at the end of this block flushes its output into the stream before
        // the length is read.
        using (var writer = new Utf8JsonWriter(stream))
        {
            writer.WriteStartObject();
            writer.WriteNumber(DataValueFieldName, value.Value);
            writer.WriteNumber(DataDefaultFieldName, ssr.Default);
            writer.WriteEndObject();
        }

        // Base64EncodedData
        int len = (int)stream.Position;
        stream.Seek(0, SeekOrigin.Begin);

        var data = stream.GetBuffer().AsSpan()[..len];
        var base64 = Convert.ToBase64String(data);

        obj.Add(DataFieldName, base64);
        return obj;
    }
}
