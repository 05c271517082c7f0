/*
 * Describes a firmware package: manifest format version, info text, release date, product series,
 * product version, per-file metadata and a downgrade flag that defaults to true. Product series is
 * read and written as enum name strings. Date has no explicit name, so it uses "Date". Instances
 * are parsed from a stream or a byte span and written back as JSON.
 */
using SYVETEC.MagExplorer.PluginManager.Resources;
using System.Collections.Immutable;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel;

/// <summary>
/// Metadata for the firmware file.
/// </summary>
/// <param name="Product">Corresponding product series, eg. SMARTCORE, ONEPHASE Q3000 etc.</param>
/// <param name="Version">Version of the product.</param>
/// <param name="Date">Date of release of the firmware file.</param>
public record FirmwareManifest(
    [property: JsonPropertyName("Manifest_Version")] int
        ManifestVersion,
    [property: JsonPropertyName("File_Info")] string
        FileInfo,
    DateOnly
        Date,
    [property: JsonPropertyName("Product_Series")]
    [property: JsonConverter(typeof(JsonStringEnumConverter<ProductSeries>))]
    ProductSeries
        Product,
    [property: JsonPropertyName("Product_Version")] string
        Version,
    [property: JsonPropertyName("Firmware_Files")] ImmutableArray<FirmwareFileMetadata>
        FirmwareFiles,
    [property: JsonPropertyName("Allow_Downgrade")] bool
        AllowDowngrade = true
)
{
    /// <summary>
    /// Shared by both Parse overloads, so comments and trailing commas are accepted in either input
    /// form.
    /// </summary>
    private static readonly JsonSerializerOptions ReadOptions = new()
    {
        ReadCommentHandling = JsonCommentHandling.Skip,
        AllowTrailingCommas = true
    };

    private static readonly JsonSerializerOptions WriteOptions = new()
    {
        WriteIndented = true
    };

    /// <summary>
    /// A JSON literal null deserializes to null and is turned into a FormatException with the
    /// corrupted-file message. Malformed JSON still raises the serializer's own exception.
    /// </summary>
    public static async Task<FirmwareManifest> Parse(Stream stream) =>
        await JsonSerializer.DeserializeAsync<FirmwareManifest>(stream, ReadOptions) ??
        throw new FormatException(Errors.FirmwareFileCorrupted);

    public static FirmwareManifest Parse(ReadOnlySpan<byte> bytes) =>
        JsonSerializer.Deserialize<FirmwareManifest>(bytes, ReadOptions) ??
        throw new FormatException(Errors.FirmwareFileCorrupted);

    /// <summary>
    /// Writes indented output using the same property names and converters that parsing expects, so
    /// a written manifest can be parsed again.
    /// </summary>
    public Task JsonToStream(Stream stream) => JsonSerializer.SerializeAsync(stream, this, WriteOptions);
}
