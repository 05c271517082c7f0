/*
 * Holds one firmware file's hash type, hash bytes, encryption kind and optional IV as they appear
 * in the JSON manifest, with the byte fields and hash name going through custom converters. It
 * converts between this stored enum-plus-IV form and SecureFileReader's encryption scheme objects
 * in both directions.
 */
using SYVETEC.MagExplorer.Utilities.Security;

using System.Collections.Immutable;
using System.IO;
using System.Security.Cryptography;
using System.Text.Json.Serialization;

namespace SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel;

/// <summary>
/// Contains hash and encryption information for the file.
/// </summary>
/// <param name="HashType">Type of hash used for the file's hash.</param>
/// <param name="FileHash">The file's hash.</param>
public record FirmwareFileSecurity(
    [property: JsonPropertyName("Hash_Type")]
    [property: JsonConverter(typeof(HashAlgorithmNameConverter))]
    HashAlgorithmName
        HashType,
    [property: JsonPropertyName("Hash")]
    [property: JsonConverter(typeof(Base64ByteJsonConverter))]
    ImmutableArray<byte>
        FileHash,
    [property: JsonPropertyName("Enc")] FileEncryptionScheme
        EncryptionScheme,
    [property: JsonPropertyName("IV")]
    [property: JsonConverter(typeof(Base64ByteJsonConverter))]
    ImmutableArray<byte>?
        IV = null
)
{
    /// <summary>
    /// Built afresh on each access and never serialized. Aes needs an IV, and a missing one is
    /// reported as a corrupted firmware file (IOException). Any other enum value throws
    /// NotSupportedException.
    /// </summary>
    [JsonIgnore]
    public SecureFileReader.EncryptionScheme SecureFileEncryptionScheme => EncryptionScheme switch
    {
        FileEncryptionScheme.None => new SecureFileReader.EncryptionScheme.None(),
        FileEncryptionScheme.Aes => IV is { } iv
            ? new SecureFileReader.EncryptionScheme.AES(iv)
            : throw new IOException(Resources.Errors.FirmwareFileCorrupted),
        _ => throw new NotSupportedException()
    };

    /// <summary>
    /// Returns a copy with only the scheme fields replaced. Switching to None also clears IV so no
    /// leftover vector stays attached to an unencrypted file. An unrecognised scheme subtype
    /// throws.
    /// </summary>
    public FirmwareFileSecurity UpdateEncryptionScheme(SecureFileReader.EncryptionScheme es)
    {
        return es switch
        {
            SecureFileReader.EncryptionScheme.None => this with { EncryptionScheme = FileEncryptionScheme.None, IV = null},
            SecureFileReader.EncryptionScheme.AES aes => this with { EncryptionScheme = FileEncryptionScheme.Aes, IV = aes.IV},
            _ => throw new InvalidOperationException()
        };
    } 
    
}
