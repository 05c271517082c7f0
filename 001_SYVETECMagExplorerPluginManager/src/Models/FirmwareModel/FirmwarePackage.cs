/*
 * Opens a firmware package, which is a zip archive on disk, and reads its manifest.json. Unless
 * verification is skipped, it checks the manifest against manifest.json.sig with the loaded public
 * key, rejects newer manifest versions, and then checks every listed file. The FirmwarePackage
 * keeps the file stream and the archive open for its whole lifetime. Its UnloadedFirmwareFile
 * handles read entries through that shared archive only when asked, and FirmwareFile.Load decrypts
 * one entry into memory, so the package must stay undisposed while handles are used. The JSON
 * converters store byte arrays as hex or base64 and hash algorithm names as plain strings.
 */
using System.Collections;
using System.Collections.Immutable;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Security.Cryptography;
using System.IO.Compression;
using SYVETEC.MagExplorer.PluginManager.Resources;
using SYVETEC.MagExplorer.PluginManager.Utilities;
using SYVETEC.MagExplorer.Resources;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Models;
using SYVETEC.MagExplorer.Utilities.Security;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;
using SYVETEC.MagExplorer.Utilities.Utilities;
using SYVETEC.MagExplorer.Resources.Resources;
using FileSystem = SYVETEC.MagExplorer.Utilities.Utilities.FileSystem;

namespace SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel;

/// <summary>
/// Maps a JSON string of hex digits to bytes, for example "0AFF" to [0x0A, 0xFF]; a JSON null gives
/// an empty array. Odd lengths or non-hex characters make Convert.FromHexString throw
/// FormatException. Writing always produces uppercase hex.
/// </summary>
public class HexStringByteJsonConverter : JsonConverter<ImmutableArray<byte>>
{
    public override ImmutableArray<byte> Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        string? hexValues = reader.GetString();
        return hexValues is null ? ImmutableArray<byte>.Empty : ImmutableArray.Create(Convert.FromHexString(hexValues));
    }

    public override void Write(Utf8JsonWriter writer, ImmutableArray<byte> value, JsonSerializerOptions options) =>
        writer.WriteStringValue(Convert.ToHexString(value.AsSpan()));
}

public class Base64ByteJsonConverter : JsonConverter<ImmutableArray<byte>>
{
    /// <summary>
    /// AsImmutableArray wraps the new array from GetBytesFromBase64 without copying it, which is
    /// sound only because nothing else holds that array.
    /// </summary>
    public override ImmutableArray<byte> Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
        System.Runtime.InteropServices.ImmutableCollectionsMarshal.AsImmutableArray(reader.GetBytesFromBase64());
    public override void Write(Utf8JsonWriter writer, ImmutableArray<byte> value, JsonSerializerOptions options) =>
        writer.WriteBase64StringValue(value.AsSpan());
}

public class HashAlgorithmNameConverter : JsonConverter<HashAlgorithmName>
{
    /// <summary>
    /// A JSON null becomes an algorithm name with an empty string rather than failing here.
    /// </summary>
    public override HashAlgorithmName Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
        new(reader.GetString() ?? string.Empty);
    public override void Write(Utf8JsonWriter writer, HashAlgorithmName value, JsonSerializerOptions options) =>
        writer.WriteStringValue(value.ToString());
}

/// <summary>
/// Presents the manifest's file entries as a read-only list; each element is a handle that reads
/// its data through this package's archive.
/// </summary>
public sealed class FirmwarePackage : IAsyncDisposable, IDisposable, IReadOnlyList<FirmwarePackage.UnloadedFirmwareFile>
{
    /// <summary>
    /// Manifests with a higher version are rejected by LoadAndVerify; this version and lower ones
    /// are accepted.
    /// </summary>
    private const int SupportedManifestVersion = 0; // Only one manifest version now

    private const string ManifestName = "manifest.json";
    private const string ManifestSignatureName = "manifest.json.sig";
    private const int FileStreamBufferSize = 4096;

    public readonly FirmwareManifest Manifest;

    private readonly FileStream rawFile;
    private readonly IArchive zipFile;
    /// <summary>
    /// Makes Dispose, DisposeAsync and the finalizer release the archive and stream only once.
    /// </summary>
    private bool Disposed = false;
    private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

    private FirmwarePackage(FirmwareManifest manifest, FileStream rawFile, IArchive zipFile)
    {
        if (manifest is null)
            throw new ArgumentNullException(nameof(manifest), InternalErrors.UnexpectedNullInInit);

        Manifest = manifest;
        this.rawFile = rawFile;
        this.zipFile = zipFile;
    }

    #region IReadOnlyList
    /// <summary>
    /// Builds a new handle on each access, and nothing is cached. An out-of-range index fails on
    /// the manifest array access, and the enumerator turns that failure into
    /// InvalidOperationException.
    /// </summary>
    public UnloadedFirmwareFile this[int index] => new(this, index);

    public int Count => Manifest.FirmwareFiles.Length;

    public IEnumerator<UnloadedFirmwareFile> GetEnumerator() => new UnloadedFirmwareEnumerator(this);
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    #endregion

    #region Loading
    /// <summary>
    /// Opens the file with FileShare.None, so other opens of it fail while the package lives. On
    /// success the package owns both the stream and the archive; on any failure the archive is
    /// disposed first, then the stream, and the exception is rethrown.
    /// </summary>
    public static async Task<FirmwarePackage> Load(FileInfo file, bool skipVerify = false)
    {
        logger.Info("Loading firmware file {$file}. {$skipVerify}", file, skipVerify ? "Skipping Verification" : "");

        if (!file.Exists)
            throw new FileNotFoundException();

        FileStream rawFile = new(file.FullName, FileMode.Open, FileAccess.Read, FileShare.None, FileStreamBufferSize, true);
        try
        {
            IArchive zipFile = IArchive.FromZipStream(rawFile, ZipArchiveMode.Read, false);
            try
            {
                return await LoadAndVerify(skipVerify, rawFile, zipFile);
            }
            catch
            {
                zipFile.Dispose();
                throw;
            }
        }
        catch
        {
            await rawFile.DisposeAsync();
            throw;
        }
    }

   
    /// <summary>
    /// Skips verification whenever the user holds either skip permission.
    /// </summary>
    public static async Task<FirmwarePackage> LoadSkipVerify(FileInfo file, IActiveUser user) =>
        await Load(file, await user.HasAnyPermissionAsync([Permission.SkipFirmwareFileVerification, Permission.SilentSkipFirmwareFileVerification]));

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so the silent permission always skips. Otherwise
    /// skipVerify only counts with SkipFirmwareFileVerification: skipVerify true with that
    /// permission skips, but skipVerify false with it does not.
    /// </summary>
    public static async Task<FirmwarePackage> Load(FileInfo file, IActiveUser user, bool skipVerify = false) =>
        await Load(file, await user.HasPermissionAsync(Permission.SilentSkipFirmwareFileVerification) || skipVerify && await user.HasPermissionAsync(Permission.SkipFirmwareFileVerification));

    /// <summary>
    /// The order is manifest signature, then manifest version, then each file in manifest order;
    /// the first failure throws.
    /// </summary>
    private static async Task<FirmwarePackage> LoadAndVerify(bool skipVerify, FileStream rawFile, IArchive zipFile)
    {
        FirmwareManifest manifest = await ParseManifest(zipFile, skipVerify);
        if (manifest.ManifestVersion > SupportedManifestVersion)
            throw new FormatException(SharedErrors.FirmwareFileTooNew);

        // The package must exist before the file checks, because each UnloadedFirmwareFile reads
        // its entry through the package's archive.
        FirmwarePackage fp = new(manifest, rawFile, zipFile);
        if (!skipVerify)
            foreach (UnloadedFirmwareFile unloadedFile in fp)
            {
                if (!await unloadedFile.VerifyAsync())
                    throw new IOException(Errors.FirmwareFileVerificationError);
            }

        return fp;
    }

    /// <summary>Basic load function with full verification, used for easy test handling.</summary>
    public static Task<FirmwarePackage> Load(string file) => Load(new FileInfo(file));

    /// <summary>
    /// The manifest entry is always required, while the signature entry is required only when
    /// verifying. The public key is loaded even when skipping, and the JSON is parsed only after
    /// the signature check passes.
    /// </summary>
    private static async Task<FirmwareManifest> ParseManifest(IArchive zip, bool skipVerify)
    {
        IArchiveEntry manifest = zip.GetEntry(ManifestName) ?? throw new FileNotFoundException(Errors.FirmwareFileCorrupted);
        // ?? binds tighter than ?:, so a missing signature throws only when verification is on.
        IArchiveEntry? manifestSignature = skipVerify ? null : zip.GetEntry(ManifestSignatureName) ?? throw new FileNotFoundException(Errors.FirmwareFileCorrupted);

        Memory<byte> manBuffer = await FileSystem.ReadIntoMemoryAsync(manifest).AllowContextSwitch();
        Memory<byte> sigBuffer = await (manifestSignature?.ReadIntoMemoryAsync() ?? Task.FromResult(Memory<byte>.Empty)).AllowContextSwitch();

        IPublicKey pub = await IPublicKey.LoadKeyAsync().AllowContextSwitch();

        // Short-circuiting means VerifyData never sees the empty signature buffer used when
        // skipping.
        if (skipVerify || pub.VerifyData(manBuffer.Span, sigBuffer.Span))
            return FirmwareManifest.Parse(manBuffer.Span);

        throw new IOException(Errors.FirmwareFileVerificationError);
    }
    #endregion

    #region Disposing
    /// <summary>
    /// The archive reads from rawFile, so it is disposed before the stream.
    /// </summary>
    public void Dispose()
    {
        if (!Disposed)
        {
            Disposed = true;
            zipFile.Dispose();
            rawFile.Dispose();
            GC.SuppressFinalize(this);
        }
    }

    public async ValueTask DisposeAsync()
    {
        if (!Disposed)
        {
            Disposed = true;
            zipFile.Dispose();
            await rawFile.DisposeAsync();
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// The finalizer runs the same Dispose, which disposes the managed archive and stream.
    /// </summary>
    ~FirmwarePackage() => Dispose();
    #endregion

    /// <summary>
    /// A light handle holding the manifest metadata and a reference to its package. Content is read
    /// only by VerifyAsync or Load, and both need the package still open.
    /// </summary>
    public sealed class UnloadedFirmwareFile
    {
        internal readonly FirmwarePackage fp;

        #region Constructors
        public FirmwareFileMetadata FileMetadata { get; }

        internal UnloadedFirmwareFile(FirmwarePackage fp, int metadataIndex)
        {
            this.fp = fp;
            FileMetadata = fp.Manifest.FirmwareFiles[metadataIndex];
        }
        #endregion

        public Task<FirmwareFile> Load() => FirmwareFile.Load(this);

        /// <summary>
        /// Reads the whole entry as stored, without decryption, so the check covers the stored
        /// bytes. A missing entry throws FileNotFoundException instead of returning false, and the
        /// public key is loaded again on every call.
        /// </summary>
        public async Task<bool> VerifyAsync()
        {
            Memory<byte> fileContent = await (fp.zipFile.GetEntry(FileMetadata.FilePath)
                                              ?? throw new FileNotFoundException(Errors.FirmwareFileCorrupted))
                                              .ReadIntoMemoryAsync();

            var pub = await IPublicKey.LoadKeyAsync();
            return pub.VerifyData(fileContent.Span, FileMetadata.FileSecurity.FileHash.AsSpan(), FileMetadata.FileSecurity.HashType);
        }
    }

    public sealed class FirmwareFile
    {
        /// <summary>Total union of firmware file subtypes</summary>
        public FirmwareFileMetadata FileMetadata { get; }
        /// <summary>Buffered copy of the firmware file </summary>
        public ReadOnlyMemory<byte> FileData { get; }

        private FirmwareFile(FirmwareFileMetadata fileMetadata, ReadOnlyMemory<byte> fileData)
        {
            FileMetadata = fileMetadata;
            FileData = fileData;
        }

        #region Helpers
        /// <summary>
        /// Yields slices lazily; they share FileData and only the last may be shorter. For 10 bytes
        /// with a ChunkSize of 4, the slices are 0..4, 4..8 and 8..10.
        /// </summary>
        public IEnumerable<ReadOnlyMemory<byte>> Chunked(int ChunkSize)
        {
            for (int start = 0; start < FileData.Length; start += ChunkSize)
                yield return FileData[start..Math.Min(ChunkSize + start, FileData.Length)];
        }

        /// <summary>Ceiling division of the file length by ChunkSize.</summary>
        /// <returns>Number of chunks of a size ChunkSize that contain this firmware file</returns>
        public uint ChunkCount(uint ChunkSize) => ((uint)FileData.Length) / ChunkSize + ((uint)FileData.Length % ChunkSize == 0 ? 0u : 1u);
        /// <summary>Ceiling division of the file length plus ExtraBytes by ChunkSize.</summary>
        /// <returns>Number of chunks of a size ChunkSize that contain this firmware file with extra bytes (for the header)</returns>
        public uint ChunkCount(uint ChunkSize, uint ExtraBytes)
        {
            // For 10 bytes plus 4 extra bytes with a ChunkSize of 4, totalSize is 14, giving 3
            // plus 1 for the remainder, so 4 chunks.
            uint totalSize = ((uint)FileData.Length) + ExtraBytes;
            return totalSize / ChunkSize + (totalSize % ChunkSize == 0 ? 0u : 1u);
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Opens the entry and wraps it in a decrypting stream for the entry's scheme. It then
        /// copies the output into a buffer sized to the stored entry length. A MemoryStream over a
        /// fixed array cannot grow, so output longer than the entry would throw
        /// NotSupportedException.
        /// </summary>
        internal async static Task<FirmwareFile> Load(UnloadedFirmwareFile fileRef)
        {
            IArchiveEntry file = fileRef.fp.zipFile.GetEntry(fileRef.FileMetadata.FilePath)
                                ?? throw new FileNotFoundException(Errors.FirmwareFileCorrupted);

            using Stream fStream = file.Open();
            using Stream cStream = SecureFileReader.GetDecryptStream(fStream, fileRef.FileMetadata.FileSecurity.SecureFileEncryptionScheme, false);

            byte[] fileBuffer = new byte[file.Length];
            using MemoryStream mStream = new(fileBuffer);

            await cStream.CopyToAsync(mStream).ConfigureAwait(false);

            // FileData is cut to the bytes actually written, so shorter decrypted output leaves no
            // trailing zeros.
            return new(fileRef.FileMetadata, new(fileBuffer, 0, (int)mStream.Position));
        }
        #endregion Constructors
    }

    #region Enumerators
    /// <summary>
    /// Walks indices 0 to Count-1; index starts at -1, so Current fails until MoveNext has been
    /// called.
    /// </summary>
    private sealed class UnloadedFirmwareEnumerator(FirmwarePackage fp) : IEnumerator<UnloadedFirmwareFile>
    {
        #region Pseudo Generic Implementation

        object IEnumerator.Current => Current;

        public UnloadedFirmwareFile Current
        {
            get
            {
                try
                {
                    return uz[index];
                }
                catch (IndexOutOfRangeException ex)
                {
                    // Turns the out-of-range failure into InvalidOperationException, the exception
                    // IEnumerator uses when Current is read out of position.
                    throw new InvalidOperationException("", ex);
                }
            }
        }
        #endregion

        private readonly FirmwarePackage uz = fp;
        private int index = -1;

        public void Dispose()
        {
        }

        public bool MoveNext()
        {
            // Past the end, every call still increments index and keeps returning false.
            return ++index < uz.Count;
        }

        public void Reset() => index = -1;
    }
    #endregion
}
