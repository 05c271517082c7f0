/*
 * Builds and re-signs firmware zip packages. PackFromManifest reads a manifest from disk and loads
 * each listed file from the manifest's directory. SignFiles and ResignFiles instead rework the
 * entries already inside an archive. In both paths each file is re-encrypted with a regenerated
 * IV, signed and checked against the public key before its entry is replaced. The manifest is then
 * serialized with each file's new scheme and signature, signed with SHA-512, and that signature is
 * written to its own entry. File entries must be rewritten before the manifest, because the
 * manifest records their new security data.
 */
using SYVETEC.MagExplorer.Utilities.Security;
using SYVETEC.MagExplorer.Utilities.Utilities;
using System.Collections.Immutable;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text.Json;
using SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel;
using SYVETEC.MagExplorer.PluginManager.Utilities;
using static SYVETEC.MagExplorer.Utilities.Security.SecureFileReader;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Services
{
	public static class FirmwarePacker
	{
		private const string ManifestFile = "manifest.json";
		private const string ManifestSigFile = "manifest.json.sig";

		/// <summary>
		/// Passing false makes UpdateManifestEntry skip decryption, so entries are read as raw
		/// bytes and then encrypted; ResignFiles passes true, so existing entries are decrypted
		/// first and re-encrypted under a new IV.
		/// </summary>
		public static Task SignFiles(FileInfo file, IPrivateKey privateKey) => SignExisting(file, privateKey, false);

		public static Task ResignFiles(FileInfo file, IPrivateKey privateKey) => SignExisting(file, privateKey, true);

		private static async Task SignExisting(FileInfo file, IPrivateKey privateKey, bool reencrypt)
		{
			await using IArchive zip = IArchive.FromZipFile(file, ZipArchiveMode.Update);
			ImmutableArray<byte> manifestSignature = await UpdateManifestEntry(zip, ManifestFile, privateKey, !reencrypt).AllowContextSwitch();
			// Any earlier signature entry is deleted before a new one is created, so the archive
			// ends up holding only the signature of the manifest just written.
			zip.GetEntry(ManifestSigFile)?.Delete();
			IArchiveEntry sigFile = zip.CreateEntry(ManifestSigFile);
			await using Stream sigStream = sigFile.Open().AllowContextSwitch();
			await sigStream.WriteAsync(manifestSignature.AsMemory()).AllowContextSwitch();
		}

		public static async Task PackFromManifest(FileInfo file, FileInfo outputFile, IPrivateKey SigningKey)
		{

			// Only the manifest's existence is checked; a listed firmware file that is absent
			// fails later, in LoadFile.
			if (!file.Exists)
			{
				throw new ArgumentException("Manifest not defined");
			}

			await using IArchive archive = IArchive.FromZipFile(outputFile, ZipArchiveMode.Update);

			ImmutableArray<byte> manifestSignature = await AddManifestEntry(file, SigningKey, ManifestFile, archive).AllowContextSwitch();

			archive.GetEntry(ManifestSigFile)?.Delete();
			IArchiveEntry sigFile = archive.CreateEntry(ManifestSigFile);
			using Stream sigStream = sigFile.Open();
			await sigStream.WriteAsync(manifestSignature.AsMemory()).AllowContextSwitch();
			await sigStream.FlushAsync().AllowContextSwitch();
		}




		private static async Task<ImmutableArray<byte>> AddManifestEntry(FileInfo file, IPrivateKey SigningKey, string manifestFilePath, IArchive zip)
		{
			FirmwareManifest manifest = await ParseManifest(file).AllowContextSwitch();

			// Each manifest path is resolved relative to the manifest's own directory.
			ImmutableArray<FirmwareFileMetadata> firmwareFiles = await ReSignFiles(file.Directory, manifest.FirmwareFiles, SigningKey, zip).ToImmutableArray().AllowContextSwitch();
			// Only the date and the file list change; every other manifest field is copied from
			// the source.
			FirmwareManifest packedManifest = manifest with
			{
				Date = DateOnly.FromDateTime(DateTime.Now),
				FirmwareFiles = firmwareFiles
			};
			return await WriteJsonFile(zip, manifestFilePath, packedManifest, SigningKey);
		}

		private static async Task<ImmutableArray<byte>> UpdateManifestEntry(IArchive zip, string manifestFilePath, IPrivateKey key, bool skipDecryption)
		{
			FirmwareManifest current = await ParseManifest(zip.GetEntry(manifestFilePath) ?? throw new FileNotFoundException(ManifestFile)).AllowContextSwitch();
			ImmutableArray<FirmwareFileMetadata> firmwareFiles = await UpdateFiles(current.FirmwareFiles, key, zip, skipDecryption).ToImmutableArray().AllowContextSwitch();
			FirmwareManifest packedManifest = current with
			{
				Date = DateOnly.FromDateTime(DateTime.Now),
				FirmwareFiles = firmwareFiles,
			};
			return await WriteJsonFile(zip, manifestFilePath, packedManifest, key);
		}

		private static async IAsyncEnumerable<FirmwareFileMetadata> UpdateFiles(ImmutableArray<FirmwareFileMetadata> files, IPrivateKey key, IArchive zip, bool skipDecryption)
		{
			// Every entry is read into memory before any is rewritten, because WriteFile deletes
			// and recreates entries in this same archive; each read therefore sees the original
			// contents.
			List<ReadOnlyMemory<byte>> loaded = new();
			foreach(var file in files)
			{
				// A listed entry that is missing throws with its path before any entry has been
				// changed.
				loaded.Add(await LoadFile(zip.GetEntry(file.FilePath) ?? throw new FileNotFoundException(file.FilePath),
					file.FileSecurity, skipDecryption).AllowContextSwitch());
			}

			for (int i = 0; i < files.Length; i++)
			{
				var file = files[i];
				ReadOnlyMemory<byte> data = loaded[i];

				FirmwareFileSecurity fileSecurity = await WriteFile(data, zip, file, key, file.FileSecurity.HashType).AllowContextSwitch();
				yield return file with
				{
					FileSecurity = fileSecurity
				};
			}
		}

		private static async IAsyncEnumerable<FirmwareFileMetadata> ReSignFiles(DirectoryInfo directory, IReadOnlyList<FirmwareFileMetadata> files, IPrivateKey key, IArchive zip)
		{
			foreach (var file in files)
			{
				string filePath = file.FilePath;
				ReadOnlyMemory<byte> data = await LoadFile(new FileInfo(Path.Combine(directory.FullName, filePath)), file.FileSecurity).AllowContextSwitch();

				FirmwareFileSecurity fileSecurity = await WriteFile(data, zip, file, key, file.FileSecurity.HashType).AllowContextSwitch();
				yield return file with
				{
					FileSecurity = fileSecurity
				};
			}
		}

		private static async Task<ReadOnlyMemory<byte>> LoadFile(FileInfo file, FirmwareFileSecurity ffs)
		{
			// The stored length of the file on disk is what gets passed as the read size, not the
			// size after decryption.
			long length = file.Length;
			Stream fStream = file.OpenRead().AllowContextSwitch();
			await using (fStream)
			{
				Stream decStream = GetDecryptStream(fStream, ffs.SecureFileEncryptionScheme, false).AllowContextSwitch();
				await using (decStream)
				{
					Memory<byte> data = await FileSystem.ReadIntoMemoryAsync(decStream, length).AllowContextSwitch();
					return data;
				}
			}
		}

		private static async Task<ReadOnlyMemory<byte>> LoadFile(IArchiveEntry file, FirmwareFileSecurity ffs, bool skipDecryption = false)
		{
			long length = file.Length;
			Stream fStream = file.Open().AllowContextSwitch();
			await using (fStream)
			{
                // With skipDecryption the entry's bytes are taken as plaintext and encrypted later
                // by WriteFile.
                if (skipDecryption)
                {
                    Memory<byte> dataUnencrypted = await FileSystem.ReadIntoMemoryAsync(fStream, length).AllowContextSwitch();
                    return dataUnencrypted;
                }
                else {
                    Stream decStream = GetDecryptStream(fStream, ffs.SecureFileEncryptionScheme, false).AllowContextSwitch();
                    await using (decStream)
                    {
                        Memory<byte> data = await FileSystem.ReadIntoMemoryAsync(decStream, length).AllowContextSwitch();
                        return data;
                    }
                }

			}
		}

		private static async Task<FirmwareFileSecurity> WriteFile(ReadOnlyMemory<byte> data, IArchive zip, FirmwareFileMetadata ffm, IPrivateKey key, HashAlgorithmName han)
		{
			// The encrypted output is built in memory so that it can be signed and verified before
			// the archive entry is replaced.
			MemoryStream mStream = new();

			try
			{
				var newScheme = ffm.FileSecurity.SecureFileEncryptionScheme.RegenerateIV();
                Stream secReaderStream = GetEncryptionStream(mStream, newScheme, true).AllowContextSwitch();
                Stream encStream = secReaderStream;
                // The encryption stream is disposed before mStream is read, so its output is
                // complete; mStream is used afterwards, so it must stay open.
                await using (encStream)
				{
                    await encStream.WriteAsync(data);
				}
                // Truncating to the current position makes the stream's length match the bytes
                // actually written.
                mStream.SetLength(mStream.Position);
                var start = mStream.Seek(0, SeekOrigin.Begin);
                // Signing reads the stream to its end, so the position is reset afterwards for the
                // verification and the copy.
                var signature = SignStream(mStream, key, han);
				mStream.Seek(0, SeekOrigin.Begin);

				var pubKey = await IPublicKey.LoadKeyAsync();
				// GetBuffer can return more bytes than were written, so the slice is cut to
				// Length; a key pair mismatch throws here, before the archive entry is touched.
				if(!pubKey.VerifyData(mStream.GetBuffer().AsSpan().Slice((int)start, (int)mStream.Length-(int)start), signature.AsSpan()))
				{
					throw new IOException("Failed sanity check");
				}
				// The old entry is removed first so that only one entry exists under this path.
				zip.GetEntry(ffm.FilePath)?.Delete();
                Stream writeStream = zip.CreateEntry(ffm.FilePath).Open().AllowContextSwitch();
				await using (writeStream)
				{
					await mStream.CopyToAsync(writeStream).AllowContextSwitch();
				}
				// The signature is stored as the file's hash alongside the updated encryption
				// scheme, and the manifest later records both.
				return ffm.FileSecurity.UpdateEncryptionScheme(newScheme) with { FileHash = signature };
			}
			finally
			{
				mStream.Dispose();
			}
		}

		/// <summary>
		/// Serializes the value to JSON, signs those exact bytes with SHA-512, replaces the entry
		/// and returns the signature for the caller to store separately.
		/// </summary>
		private static async Task<ImmutableArray<byte>> WriteJsonFile<T>(IArchive zip, string filePath, T data, IPrivateKey key)
		{
			MemoryStream mStream = new();
			try
			{
				await JsonSerializer.SerializeAsync(mStream, data).AllowContextSwitch();
				mStream.SetLength(mStream.Position);
				var start=mStream.Seek(0, SeekOrigin.Begin);
				// Signing the buffer slice covers exactly the bytes that are then copied into the
				// entry.
				ImmutableArray<byte> signature = SignSpan(mStream.GetBuffer().AsSpan().Slice((int)start, (int)mStream.Length - (int)start), key, HashAlgorithmName.SHA512);
				mStream.Seek(0, SeekOrigin.Begin);
				zip.GetEntry(filePath)?.Delete();
				Stream writeStream = zip.CreateEntry(filePath).Open();
				await using (writeStream)
				{
					await mStream.CopyToAsync(writeStream).AllowContextSwitch();
					await writeStream.FlushAsync().AllowContextSwitch();
					return signature;
				}
			}
			finally
			{
				await mStream.DisposeAsync();
			}
		}

		/// <summary>
		/// The signature span is copied into an immutable array so the returned value does not
		/// depend on the span's storage.
		/// </summary>
		private static ImmutableArray<byte> SignStream(Stream stream, IPrivateKey key, HashAlgorithmName han)
		{
			Span<byte> signature = key.SignData(stream, han);
			return signature.ToArray().ToImmutableArray();
		}

		private static ImmutableArray<byte> SignSpan(ReadOnlySpan<byte> span, IPrivateKey key, HashAlgorithmName han)
		{
			Span<byte> signature = key.SignData(span, han);
			return signature.ToArray().ToImmutableArray();
		}

		private static async Task<FirmwareManifest> ParseManifest(FileInfo manifestFile)
		{
			using var manifest = manifestFile.OpenRead();
			return await ParseManifest(manifest).ConfigureAwait(false);
		}

		private static async Task<FirmwareManifest> ParseManifest(IArchiveEntry manifestFile)
		{
			await using Stream manifest = manifestFile.Open();
			return await ParseManifest(manifest).ConfigureAwait(false);
		}

		/// <summary>
		/// Both overloads funnel into this one, so every manifest source is parsed the same way,
		/// and each caller disposes its own stream after parsing finishes.
		/// </summary>
		private static Task<FirmwareManifest> ParseManifest(Stream stream)
		{
			return FirmwareManifest.Parse(stream);
		}
	}
}
