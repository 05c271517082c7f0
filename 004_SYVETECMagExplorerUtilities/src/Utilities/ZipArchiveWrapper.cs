/*
 * Adapts a ZipArchive to the IArchive interface and wraps each entry so its content is streamed
 * through a SHA-512 hasher. Writes store the Base64 hash in the entry comment, and RecordedHash
 * returns it for later checks. The JSON helpers build on these to serialize a value into a named
 * entry and to read one back, rejecting data whose hash does not match. The wrapper disposes the
 * archive and, unless told to leave it open, the stream beneath it.
 */
using System.Collections.Immutable;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text.Json;
using SYVETEC.MagExplorer.Resources.Resources;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System;

namespace SYVETEC.MagExplorer.Utilities.Utilities;

/// <summary>
/// Provides a wrapper around <see cref="ZipArchive"/> to read archives in Compendiums.
/// </summary>
internal class ZipArchiveWrapper : IArchive
{
    /// <summary>
    /// Entries, GetEntry and CreateEntry each make a new wrapper around the ZipArchiveEntry they
    /// return.
    /// </summary>
    private class ZipArchiveEntryWrapper(ZipArchiveEntry zipEntry) : IArchiveEntry
    {
        private ZipArchiveEntry _archiveEntry = zipEntry;

        public void Delete() => _archiveEntry.Delete();

        public Stream Open() => _archiveEntry.Open();

        // It is implicit that this "take and don't own" the stream and does not dispose the stream.
        public async ValueTask<byte[]> ReadAndHashAsync(Func<Stream, Task> inputStream)
        {
            SHA512 hasher;
            // The callback reads through a hashing CryptoStream, so the hash covers only the bytes
            // it actually consumes.
            using (Stream dataStream = Open())
            {
                hasher = SHA512.Create();
                using CryptoStream cs = new(dataStream, hasher, CryptoStreamMode.Read);
                await inputStream.Invoke(cs).AllowContextSwitch();
            }
            // Read only after both streams are closed; if the hasher has not produced a final
            // hash, Hash is null and this throws.
            return hasher.Hash ?? throw new InvalidOperationException(InternalErrors.HasherIsNull);
        }

        // It is implicit that this "takes and owns" the stream. (We write and dispose the stream ourselves)
        public async ValueTask<byte[]> WriteAndHashAsync(Func<Stream, Task> outputStream)
        {
            SHA512 hasher;
            // Closing the CryptoStream pushes the final block through the hasher, so the hash
            // exists only after this block ends.
            using (Stream dataStream = Open())
            {
                hasher = SHA512.Create();
                using CryptoStream cs = new(dataStream, hasher, CryptoStreamMode.Write);
                await outputStream.Invoke(cs).AllowContextSwitch();
            }
            byte[] hash = hasher.Hash ?? throw new InvalidOperationException(InternalErrors.HasherIsNull);
            try
            {
                // Stores the hash in the entry comment as Base64, 88 characters for 64 bytes,
                // where RecordedHash reads it back.
                _archiveEntry.Comment = Convert.ToBase64String(hash);
            }
            catch (FormatException ex)
            {
                throw new IOException(SharedErrors.FileReadFailed, ex);
            }

            return hash;
        }

        public byte[]? RecordedHash()
        {
            // 64 bytes is the SHA-512 digest size. A comment that decodes to fewer bytes gives a
            // count below 64, and one that decodes to more does not fit and fails, so both return
            // null.
            Span<byte> hash = stackalloc byte[64];
            if (Convert.TryFromBase64String(_archiveEntry.Comment, hash, out int count) && count == hash.Length)
                return hash.ToArray();
            return null;
        }

        public long Length => _archiveEntry.Length;

        public long CompressedLength => _archiveEntry.CompressedLength;

        public async ValueTask<(byte[] hash, R data)> ReadAndHashAsync<R>(Func<Stream, Task<R>> inputStream)
        {
            SHA512 hasher;
            R data;
            using (Stream dataStream = Open())
            {
                hasher = SHA512.Create();
                using CryptoStream cs = new(dataStream, hasher, CryptoStreamMode.Read);
                data = await inputStream.Invoke(cs).AllowContextSwitch();
            }
            byte[] hash = hasher.Hash ?? throw new InvalidOperationException(InternalErrors.HasherIsNull);
            return (hash, data);
        }
    }

    private ZipArchive _path;
    private Stream _sourceStream;
    /// <summary>
    /// True when the caller keeps ownership of _sourceStream, so Dispose leaves it open.
    /// </summary>
    private bool _dontOwn;

    public ZipArchiveWrapper(ZipArchive zip, Stream sourceStream, bool leaveOpen)
    {
        _path = zip;
        _sourceStream = sourceStream;
        _dontOwn = leaveOpen;
    }

    public IReadOnlyCollection<IArchiveEntry> Entries => [.. from entry in _path.Entries where entry is not null select new ZipArchiveEntryWrapper(entry)];

    public IArchiveEntry CreateEntry(string name)
    {
        // A zip may hold several entries with the same name, so outside Create mode every existing
        // entry with this name is deleted first. ToList copies the matches because deleting
        // changes Entries. In Create mode entries cannot be enumerated, so the new entry is simply
        // added.
        if (_path.Mode != ZipArchiveMode.Create)
            foreach (ZipArchiveEntry toDeleteEntry in (from x in _path.Entries where x.FullName == name select x).ToList())
                toDeleteEntry.Delete();
        return new ZipArchiveEntryWrapper(_path.CreateEntry(name));
    }

    public IArchiveEntry? GetEntry(string name)
    {
        var entry = _path.GetEntry(name);
        if (entry is null)
            return null;
        return new ZipArchiveEntryWrapper(entry);
    }

    public IArchiveEntry GetOrCreateEntry(string name)
    {
        // In Create mode existing entries cannot be listed, so a new one is always made.
        if (_path.Mode != ZipArchiveMode.Create)
        {
            if ((from x in _path.Entries where x.FullName == name select x).Any())
                return GetEntry(name)!;
        }
        return CreateEntry(name);
    }

    public void Dispose()
    {
        // The archive is disposed first so it finishes writing into the source stream before that
        // stream is flushed and, when owned, disposed.
        _path.Dispose();
        if (_dontOwn) return;
        try
        {
            // Only archives opened for writing have pending data to flush, and the finally
            // disposes the stream even if the flush fails.
            if (_path.Mode is ZipArchiveMode.Create or ZipArchiveMode.Update)
                _sourceStream.Flush();
        }
        finally
        {
            _sourceStream.Dispose();
        }
    }

    public async ValueTask DisposeAsync()
    {
        _path.Dispose();
        if (_dontOwn) return;
        try
        {
            if (_path.Mode is ZipArchiveMode.Create or ZipArchiveMode.Update)
                await _sourceStream.FlushAsync();
        }
        finally
        {
            await _sourceStream.DisposeAsync();
        }
    }

    public async Task<T> ReadJsonArchiveAsync<T>(string name, JsonSerializerOptions? options = default, CancellationToken token = default)
    {
        (bool hashMatch, T? value) = await (GetEntry(name) ?? throw new IOException(SharedErrors.CorruptedFile)).ReadAndVerifyAsync(async stream =>
        {
            var value = await JsonSerializer.DeserializeAsync<T>(stream, options, token).AllowContextSwitch();
            return value ?? throw new IOException(SharedErrors.CorruptedFile);
        });
        if (!hashMatch || value is null) throw new IOException(SharedErrors.CorruptedFile);
        return value;
    }

    public async Task<T> ReadJsonArchiveAsync<T>(string name, Func<ValueTask<T>> getDefault, JsonSerializerOptions? options = default, CancellationToken token = default)
    {
        // Only a missing entry falls back to getDefault; an entry that exists but fails to verify
        // still throws.
        if (GetEntry(name) is IArchiveEntry entry)
        {
            (bool hashMatch, T? value) = await entry.ReadAndVerifyAsync(async stream =>
            {
                var value = await JsonSerializer.DeserializeAsync<T>(stream, options, token).AllowContextSwitch();
                return value ?? throw new IOException(SharedErrors.CorruptedFile);
            });
            if (!hashMatch || value is null) throw new IOException(SharedErrors.CorruptedFile);
            return value;
        }
        return await getDefault.Invoke();
    }

    public ValueTask<byte[]> WriteJsonArchiveAsync<T>(string name, T value, CancellationToken token = default)
        => WriteJsonArchiveAsync(name, value, null, token);

    public ValueTask<byte[]> WriteJsonArchiveAsync<T>(string name, T value, JsonSerializerOptions? options, CancellationToken token = default)
    {
        // CreateEntry replaces any entry of the same name, and the returned hash is the one stored
        // in the new entry's comment.
        var archive = CreateEntry(name);
        return archive.WriteAndHashAsync(stream => JsonSerializer.SerializeAsync(stream, value, options, token));
    }
}
