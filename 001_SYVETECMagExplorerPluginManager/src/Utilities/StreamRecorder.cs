/*
 * Wraps another stream, passing every call through while recording the bytes that cross it as
 * hexadecimal text and logging that text at Trace level. Consecutive reads, or consecutive writes,
 * build one run prefixed with R or W. When the direction changes, the finished run is logged and a
 * new buffer is started. A lock around the buffer swap and each append keeps the current buffer
 * consistent across threads.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using NLog;

namespace SYVETEC.MagExplorer.PluginManager.Utilities;

/// <summary>
///     A Stream that captures all data as it goes through, logging it though the logger one the this stream is disposed.
/// </summary>
public class StreamRecorder : Stream
{
    private Stream dataStream;
    private readonly Logger DataLog;
    private readonly object key;
    private DataLogBuffer dlb;

    public StreamRecorder(Stream DataStream)
    {
        dataStream = DataStream;
        DataLog = LogManager.GetCurrentClassLogger();
        key = new object();
        dlb = new DataLogBuffer(DataLogBuffer.ReadWrite.None);
    }

    public override bool CanRead => dataStream.CanRead;
    public override bool CanSeek => dataStream.CanSeek;
    public override bool CanWrite => dataStream.CanWrite;
    public override long Length => dataStream.Length;

    public override long Position
    {
        get => dataStream.Position;
        set => dataStream.Position = value;
    }

    public override void Flush() => dataStream.Flush();

    public override int Read(byte[] buffer, int offset, int count)
    {
        // Example: after a Write of bytes 01 02, a Read returning 03 first logs "W 0102", then
        // begins "R " and appends "03".
        if (dlb.Direction != DataLogBuffer.ReadWrite.Reading)
        {
            FlushDataLog();
            lock (key)
            {
                dlb = new DataLogBuffer(DataLogBuffer.ReadWrite.Reading, new StringWriter());
                dlb.sw.Write("R ");
            }
        }

        var ret = dataStream.Read(buffer, offset, count);
        // Only ret bytes are recorded, so a short read logs just what arrived, and a read at end
        // of stream adds nothing.
        WriteDataToLogBuffer(buffer, offset, ret);
        return ret;
    }

    public override long Seek(long offset, SeekOrigin origin) => dataStream.Seek(offset, origin);

    public override void SetLength(long value) => dataStream.SetLength(value);

    public override void Write(byte[] buffer, int offset, int count)
    {
        // The inner write happens first, so bytes whose write throws are never recorded.
        dataStream.Write(buffer, offset, count);
        if (dlb.Direction != DataLogBuffer.ReadWrite.Writing)
        {
            FlushDataLog();
            lock (key)
            {
                dlb = new DataLogBuffer(DataLogBuffer.ReadWrite.Writing, new StringWriter());
                dlb.sw.Write("W ");
            }
        }

        WriteDataToLogBuffer(buffer, offset, count);
    }


    private void WriteDataToLogBuffer(byte[] bytes, int offset, int count)
    {
        lock (key)
        {
            dlb.sw.Write(Convert.ToHexString(bytes, offset, count));
        }
    }

    public void FlushDataLog()
    {
        DataLogBuffer dlb;
        lock (key)
        {
            dlb = this.dlb;
        }

        // The initial None buffer holds no data and is skipped. A flushed buffer stays current, so
        // flushing again logs its text again plus any later bytes.
        if (dlb.Direction is DataLogBuffer.ReadWrite.None) return;
        DataLog.Trace(dlb.sw.ToString());
    }

    public override async ValueTask DisposeAsync()
    {
        // The base call disposes the inner stream through Dispose(true) before the last run is
        // logged; the synchronous Dispose path does not log it.
        await base.DisposeAsync();
        FlushDataLog();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing) dataStream.Dispose();
        base.Dispose(disposing);
    }

    private readonly record struct DataLogBuffer(DataLogBuffer.ReadWrite Direction, StringWriter sw)
    {
        public DataLogBuffer(ReadWrite direction) : this(direction, new StringWriter())
        {
        }

        public DataLogBuffer() : this(ReadWrite.None, new StringWriter())
        {
        }

        public enum ReadWrite
        {
            None,
            Reading,
            Writing
        }
    }
}
