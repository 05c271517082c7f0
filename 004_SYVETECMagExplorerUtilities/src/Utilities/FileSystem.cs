/*
 * Reads archive entries, files and streams fully into memory, and defines an archive abstraction
 * whose entries can be read and written while hashing. Stream reads size the buffer from the
 * stream's length when it can be queried and fall back to a growing buffer otherwise. Every await
 * goes through AllowContextSwitch, so continuations don't return to the captured context. Entries
 * compare a freshly computed hash with the recorded one through ReadAndVerifyAsync.
 */
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace SYVETEC.MagExplorer.Utilities.Utilities;

public static class FileSystem
{

    public static async Task<Memory<byte>> ReadIntoMemoryAsync(this IArchiveEntry file)
    {
        await using var stream = file.Open();
        return await stream.ReadIntoMemoryAsync().AllowContextSwitch();
    }

    public static async Task<Memory<byte>> ReadIntoMemoryAsync(this ZipArchiveEntry file)
    {
        using var stream = file.Open();
        return await stream.ReadIntoMemoryAsync().AllowContextSwitch();
    }

    public static async Task<Memory<byte>> ReadIntoMemoryAsync(this FileInfo file)
    {
        // The file length sizes the buffer directly, skipping the Length query on the stream.
        using var stream = file.OpenRead();
        return await stream.ReadIntoMemoryAsync(file.Length).AllowContextSwitch();
    }

    public static async Task<Memory<char>> ReadTextIntoMemoryAsync(this FileInfo file)
    {
        using var stream = file.OpenRead();
        // The buffer is sized by the byte count, an upper bound on the decoded chars; the result
        // is sliced to the chars actually decoded.
        var memory = new Memory<char>(new char[file.Length]);
        using var reader = new StreamReader(stream);
        // A single ReadAsync may return fewer chars than requested, so read until the end.
        int read = 0, count;
        while ((count = await reader.ReadAsync(memory.Slice(read)).AllowContextSwitch()) > 0)
            read += count;
        // When the buffer fills, ReadAsync gets an empty slice and returns 0, ending the loop; a
        // char still pending then means the text is longer than the buffer, so the read is
        // rejected rather than truncated.
        if (reader.Peek() >= 0)
            throw new IOException(Resources.Resources.InternalErrors.BufferReadFailed2);
        return memory.Slice(0, read);
    }

    public static Task<Memory<byte>> ReadIntoMemoryAsync(this Stream stream, int length) => stream.ReadIntoMemoryAsync((long)length);


    public static async Task<Memory<byte>> ReadIntoMemoryAsync(this Stream stream, long length)
    {
        // A MemoryStream over a fixed array cannot grow, so a stream longer than length makes
        // CopyToAsync throw. A shorter one is sliced to the bytes written: length 100 with 60
        // bytes copied yields a 60-byte Memory.
        byte[] underlying = new byte[length];
        using var mStream = new MemoryStream(underlying);
        await stream.CopyToAsync(mStream).AllowContextSwitch();
        return new Memory<byte>(underlying, 0, (int)mStream.Position);
    }

    public static Task<Memory<byte>> ReadIntoMemoryAsync(this Stream stream)
    {
        long length;
        // Length throws on non-seekable streams, which are sent to the growing-buffer path
        // instead.
        try
        {
            length = stream.Length;
        }
        catch (Exception ex) when (ex is InvalidOperationException or NotSupportedException)
        {
            return stream.ReadIntoMemoryWithGrowingBuffer();
        }
        return stream.ReadIntoMemoryAsync(length);
    }

    private static async Task<Memory<byte>> ReadIntoMemoryWithGrowingBuffer(this Stream stream)
    {
        var mStream = new MemoryStream();
        await stream.CopyToAsync(mStream).AllowContextSwitch();
        // ToArray copies only the written bytes, so the result has no slack.
        return new Memory<byte>(mStream.ToArray());
    }
}

public interface IArchive : IAsyncDisposable, IDisposable
{

    public static IArchive FromZipStream(Stream stream, ZipArchiveMode zipArchiveMode, bool leaveOpen = false) => new ZipArchiveWrapper(new ZipArchive(stream, zipArchiveMode, true), stream, leaveOpen);
    public static IArchive FromZipFile(FileInfo file, ZipArchiveMode zipArchiveMode)
    {
        // Read opens an existing file, Create creates or truncates it, and Update opens or creates
        // it for reading and writing; any other mode value throws.
        var fs = zipArchiveMode switch
        {
            ZipArchiveMode.Read => file.OpenRead(),
            ZipArchiveMode.Create => file.Create(),
            ZipArchiveMode.Update => file.Open(FileMode.OpenOrCreate, FileAccess.ReadWrite),
            _ => throw new InvalidOperationException(),
        };

        // The ZipArchive leaves the FileStream open, and the wrapper receives that stream with
        // leaveOpen false.
        return new ZipArchiveWrapper(new ZipArchive(fs, zipArchiveMode, true), fs, false);
    }

    IArchiveEntry CreateEntry(string name);

    IArchiveEntry? GetEntry(string name);

    IReadOnlyCollection<IArchiveEntry> Entries { get; }


    Task<T> ReadJsonArchiveAsync<T>(string name, JsonSerializerOptions options = null, CancellationToken cancellationToken = default);

    Task<T> ReadJsonArchiveAsync<T>(string name, Func<ValueTask<T>> @default, JsonSerializerOptions options = null, CancellationToken cancellationToken = default);

    ValueTask<byte[]> WriteJsonArchiveAsync<T>(string name, T value, CancellationToken token = default);

    ValueTask<byte[]> WriteJsonArchiveAsync<T>(string name, T value, JsonSerializerOptions options, CancellationToken token = default);
}

public interface IArchiveEntry
{
    Stream Open();
    void Delete();
    long Length { get; }

    long CompressedLength { get; }

    ValueTask<(byte[] hash, R data)> ReadAndHashAsync<R>(Func<Stream, Task<R>> inputStream);

    ValueTask<byte[]> ReadAndHashAsync(Func<Stream, Task> inputStream);

    ValueTask<byte[]> WriteAndHashAsync(Func<Stream, Task> outputStream);

    byte[] RecordedHash();

    async ValueTask<(bool, R?)> ReadAndVerifyAsync<R>(Func<Stream, Task<R>> inputStream)
    {
        var (hash, r) = await ReadAndHashAsync(inputStream).AllowContextSwitch();
        var recordedHash = RecordedHash();
        // A missing recorded hash or a length mismatch fails verification; the callback has
        // already run by then, and its result is dropped.
        if (recordedHash == null || hash.Length != recordedHash.Length)
            return (false, default);
        for (int i = 0; i < hash.Length; i++)
        {
            if (hash[i] != recordedHash[i])
                return (false, default);
        }
        return (true, r);
    }

    async ValueTask<bool> ReadAndVerifyAsync(Func<Stream, Task> inputStream)
    {
        var hash = await ReadAndHashAsync(inputStream).AllowContextSwitch();
        var recordedHash = RecordedHash();
        if (recordedHash == null || hash.Length != recordedHash.Length)
            return false;
        for (int i = 0; i < hash.Length; i++)
        {
            if (hash[i] != recordedHash[i])
                return false;
        }
        return true;
    }
}
