/*
 * Each override hands its work to the stream captured by the primary constructor. The asynchronous
 * ones add a single await, which is where the chosen context setting takes effect. The wrapper
 * owns the wrapped stream's lifetime.
 */
using System.Runtime.CompilerServices;

namespace SYVETEC.MagExplorer.Utilities.Utilities;

/// <summary>
/// Forwards every call to the wrapped stream and awaits its asynchronous operations with the
/// given ContinueOnCapturedContext, so a reader awaiting this stream does not carry the caller's
/// synchronization context. Disposing it disposes the wrapped stream.
/// </summary>
internal class ConfiguredAsyncStream(Stream stream, bool continueOnCapturedContext) : Stream
{
    /// <summary>
    /// Capabilities, length and position all come from the wrapped stream, so seeking through
    /// either one moves both.
    /// </summary>
    public override bool CanRead => stream.CanRead;
    public override bool CanSeek => stream.CanSeek;
    public override bool CanWrite => stream.CanWrite;
    public override long Length => stream.Length;
    public override long Position { get => stream.Position; set => stream.Position = value; }

    public override void Flush() => stream.Flush();
    public override int Read(byte[] buffer, int offset, int count) => stream.Read(buffer, offset, count);
    public override long Seek(long offset, SeekOrigin origin) => stream.Seek(offset, origin);
    public override void SetLength(long value) => stream.SetLength(value);
    public override void Write(byte[] buffer, int offset, int count) => stream.Write(buffer, offset, count);

    /// <summary>
    /// The override has to be an async method for ConfigureAwait to apply here; returning the
    /// wrapped task directly would leave the context choice to the caller's own await.
    /// </summary>
    public override async Task FlushAsync(CancellationToken cancellationToken) =>
        await stream.FlushAsync(cancellationToken).ConfigureAwait(continueOnCapturedContext);

    public override async Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken) =>
        await stream.ReadAsync(buffer, offset, count, cancellationToken).ConfigureAwait(continueOnCapturedContext);

    public override async ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken cancellationToken = default) =>
        await stream.ReadAsync(buffer, cancellationToken).ConfigureAwait(continueOnCapturedContext);

    public override async Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken) =>
        await stream.WriteAsync(buffer, offset, count, cancellationToken).ConfigureAwait(continueOnCapturedContext);

    public override async ValueTask WriteAsync(ReadOnlyMemory<byte> buffer, CancellationToken cancellationToken = default) =>
        await stream.WriteAsync(buffer, cancellationToken).ConfigureAwait(continueOnCapturedContext);

    /// <summary>
    /// Forwarding lets the wrapped stream run its own copy, instead of the base class reading
    /// through this wrapper's ReadAsync.
    /// </summary>
    public override async Task CopyToAsync(Stream destination, int bufferSize, CancellationToken cancellationToken) =>
        await stream.CopyToAsync(destination, bufferSize, cancellationToken).ConfigureAwait(continueOnCapturedContext);

    protected override void Dispose(bool disposing)
    {
        // When called from a finalizer (disposing is false), the wrapped stream is left alone.
        if (disposing)
            stream.Dispose();
        base.Dispose(disposing);
    }

    public override async ValueTask DisposeAsync()
    {
        // This replaces the base DisposeAsync, which would run Dispose synchronously; the wrapped
        // stream's own async disposal is awaited instead.
        await stream.DisposeAsync().ConfigureAwait(continueOnCapturedContext);
        GC.SuppressFinalize(this);
    }
}
