/*
 * Wraps a stream so that disposing the wrapper leaves the inner stream open. Dispose, Close and
 * DisposeAsync all end in the Dispose override, which only sets a flag. From then on the Can
 * properties report false, and every other forwarded member throws ObjectDisposedException before
 * reaching the inner stream. The GetT, SetT and Do helpers perform that check for value-returning
 * calls, setters and void calls.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace SYVETEC.MagExplorer.Utilities.Utilities;

/// <summary>
/// Provides a "Stream"-wrapper that never gets disposed.
/// Once disposed, it will throw nothing, but disables any other operations on the Stream.
/// </summary>
internal class UndisposableStream(Stream stream) : Stream
{
    /// <summary>
    /// Never disposed by this class; whoever created it keeps ownership.
    /// </summary>
    private readonly Stream stream = stream;
    private bool disposed = false;
    /// <summary>
    /// Runs the call only while not disposed; for async members the check covers only the start of
    /// the operation, not its completion.
    /// </summary>
    public T GetT<T>(Func<T> call)
    {
        if (disposed)
            throw new ObjectDisposedException("UndisposableStream");
        return call();
    }
    public void SetT<T>(Action<T> call, T value)
    {
        if (disposed)
            throw new ObjectDisposedException("UndisposableStream");
        call(value);
    }
    public void Do(Action call)
    {
        if (disposed)
            throw new ObjectDisposedException("UndisposableStream");
        call();
    }

    /// <summary>
    /// These report false after disposal instead of throwing, so callers that probe capabilities
    /// see an unusable stream.
    /// </summary>
    public override bool CanRead => !disposed && stream.CanRead;
    public override bool CanSeek => !disposed && stream.CanSeek;
    public override bool CanTimeout => !disposed && stream.CanTimeout;
    public override bool CanWrite => !disposed && stream.CanWrite;
    public override long Length => GetT(() => stream.Length);
    public override long Position { get => GetT(() => stream.Position); set => SetT(e => stream.Position = e, value); }
    public override int ReadTimeout { get => GetT(() => stream.ReadTimeout); set => SetT(e => stream.ReadTimeout = e, value); }
    public override int WriteTimeout { get => GetT(() => stream.WriteTimeout); set => SetT(e => stream.WriteTimeout = e, value); }

    public override IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback? callback, object? state) => GetT(() => stream.BeginRead(buffer, offset, count, callback, state));

    public override IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback? callback, object? state) => GetT(() => stream.BeginWrite(buffer, offset, count, callback, state));

    /// <summary>
    /// Goes to Stream.Close, which calls Dispose(true) and so only sets the flag.
    /// </summary>
    public override void Close() => base.Close();
    public override void CopyTo(Stream destination, int bufferSize) => Do(() => stream.CopyTo(destination, bufferSize));

    public override Task CopyToAsync(Stream destination, int bufferSize, CancellationToken cancellationToken) => GetT(() => stream.CopyToAsync(destination, bufferSize, cancellationToken));

    /// <summary>
    /// Stream.DisposeAsync calls Dispose, which again only sets the flag.
    /// </summary>
    public override ValueTask DisposeAsync() => base.DisposeAsync();

    public override int EndRead(IAsyncResult asyncResult) => GetT(() => stream.EndRead(asyncResult));

    public override void EndWrite(IAsyncResult asyncResult) => Do(() => stream.EndWrite(asyncResult));

    /// <summary>
    /// Equality and hashing stay those of this wrapper object, not of the inner stream.
    /// </summary>
    public override bool Equals(object? obj) => base.Equals(obj);

    public override void Flush() => Do(stream.Flush);

    public override Task FlushAsync(CancellationToken cancellationToken) => GetT(() => stream.FlushAsync());

    public override int GetHashCode() => base.GetHashCode();

    [Obsolete]
    public override object InitializeLifetimeService() => GetT(stream.InitializeLifetimeService);

    public override int Read(byte[] buffer, int offset, int count) => GetT(() => stream.Read(buffer, offset, count));

    /// <summary>
    /// Span arguments cannot be captured in a lambda, so this overload repeats the disposal check
    /// inline instead of using GetT.
    /// </summary>
    public override int Read(Span<byte> buffer)
    {
        if (disposed)
            throw new ObjectDisposedException("UndisposableStream");
        return stream.Read(buffer);
    }

    public override Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken) => GetT(() => stream.ReadAsync(buffer, offset, count, cancellationToken));

    public override ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken cancellationToken = default) => GetT(() => stream.ReadAsync(buffer, cancellationToken));

    public override int ReadByte() => GetT(stream.ReadByte);


    public override long Seek(long offset, SeekOrigin origin) => GetT(() => stream.Seek(offset, origin));

    public override void SetLength(long value) => Do(() => stream.SetLength(value));

    public override string? ToString() => base.ToString();

    public override void Write(byte[] buffer, int offset, int count) => Do(() => stream.Write(buffer, offset, count));

    /// <summary>
    /// Same inline check as the span Read, for the same reason.
    /// </summary>
    public override void Write(ReadOnlySpan<byte> buffer)
    {
        if (disposed)
            throw new ObjectDisposedException("UndisposableStream");
        stream.Write(buffer);
    }

    public override Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken) => GetT(() => stream.WriteAsync(buffer, offset, count, cancellationToken));

    public override ValueTask WriteAsync(ReadOnlyMemory<byte> buffer, CancellationToken cancellationToken = default) => GetT(() => stream.WriteAsync(buffer, cancellationToken));

    public override void WriteByte(byte value) => Do(() => stream.WriteByte(value));

    /// <summary>
    /// Neither forwards disposal nor calls the base, so the inner stream stays usable by its owner,
    /// and disposing twice does nothing more.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        disposed = true;
    }
}
