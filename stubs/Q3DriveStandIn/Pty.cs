// Part of the STAND-IN Q3 drive (see Program.cs): a Linux pseudo-terminal opened through libc,
// standing for the drive's USB serial port.
using System.Runtime.InteropServices;

namespace Q3DriveStandIn;

/// <summary>
/// The master side of a pseudo-terminal. The drive keeps the slave side open itself, so the
/// master never reads a hang-up when a program closes and opens the port again.
/// </summary>
internal sealed class Pty : IDisposable
{
    private const int O_RDWR = 2;
    private const int O_NOCTTY = 0x100;
    private const short POLLIN = 1;
    private const int EINTR = 4;
    private const int EAGAIN = 11;
    private const int EIO = 5;

    private readonly int master;
    private readonly int slave;

    public string SlavePath { get; }

    public Pty()
    {
        master = posix_openpt(O_RDWR | O_NOCTTY);
        if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0)
            throw new IOException("posix_openpt: " + Marshal.GetLastPInvokeError());

        var name = new byte[256];
        if (ptsname_r(master, name, name.Length) != 0)
            throw new IOException("ptsname_r: " + Marshal.GetLastPInvokeError());
        SlavePath = System.Text.Encoding.ASCII.GetString(name, 0, Array.IndexOf(name, (byte)0));

        slave = open(SlavePath, O_RDWR | O_NOCTTY);
        if (slave < 0)
            throw new IOException("open " + SlavePath + ": " + Marshal.GetLastPInvokeError());

        // Raw mode: no echo and no line editing until the serial port sets its own terminal mode.
        var termios = new byte[256];
        if (tcgetattr(slave, termios) == 0)
        {
            cfmakeraw(termios);
            tcsetattr(slave, 0, termios);
        }
    }

    /// <summary>
    /// Waits up to the timeout for input; false when none came.
    /// </summary>
    public bool WaitForInput(int timeoutMs)
    {
        var fds = new PollFd[] { new() { fd = master, events = POLLIN } };
        return poll(fds, 1, timeoutMs) > 0 && (fds[0].revents & POLLIN) != 0;
    }

    /// <summary>
    /// Reads exactly buffer.Length bytes; false when the timeout passes between two bytes.
    /// </summary>
    public bool ReadExactly(byte[] buffer, int timeoutMs)
    {
        int done = 0;
        while (done < buffer.Length)
        {
            if (!WaitForInput(timeoutMs))
                return false;
            int n = read(master, ref buffer[done], buffer.Length - done);
            if (n < 0)
            {
                int err = Marshal.GetLastPInvokeError();
                if (err == EINTR || err == EAGAIN || err == EIO)
                    continue;
                throw new IOException("read: " + err);
            }
            done += n;
        }
        return true;
    }

    public void Write(byte[] data)
    {
        int done = 0;
        while (done < data.Length)
        {
            int n = write(master, ref data[done], data.Length - done);
            if (n < 0)
            {
                int err = Marshal.GetLastPInvokeError();
                if (err == EINTR || err == EAGAIN)
                    continue;
                throw new IOException("write: " + err);
            }
            done += n;
        }
    }

    /// <summary>
    /// Drops input not read yet, as a drive that reboots loses what was on the line.
    /// </summary>
    public void DiscardInput()
    {
        var b = new byte[4096];
        while (WaitForInput(0) && read(master, ref b[0], b.Length) > 0)
        {
        }
    }

    public void Dispose()
    {
        close(slave);
        close(master);
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct PollFd
    {
        public int fd;
        public short events;
        public short revents;
    }

    [DllImport("libc", SetLastError = true)] private static extern int posix_openpt(int flags);
    [DllImport("libc", SetLastError = true)] private static extern int grantpt(int fd);
    [DllImport("libc", SetLastError = true)] private static extern int unlockpt(int fd);
    [DllImport("libc", SetLastError = true)] private static extern int ptsname_r(int fd, byte[] buf, nint len);
    [DllImport("libc", SetLastError = true)] private static extern int open([MarshalAs(UnmanagedType.LPUTF8Str)] string path, int flags);
    [DllImport("libc", SetLastError = true)] private static extern int close(int fd);
    [DllImport("libc", SetLastError = true)] private static extern int read(int fd, ref byte buf, nint count);
    [DllImport("libc", SetLastError = true)] private static extern int write(int fd, ref byte buf, nint count);
    [DllImport("libc", SetLastError = true)] private static extern int poll([In, Out] PollFd[] fds, nuint nfds, int timeout);
    [DllImport("libc", SetLastError = true)] private static extern int tcgetattr(int fd, byte[] termios);
    [DllImport("libc", SetLastError = true)] private static extern int tcsetattr(int fd, int actions, byte[] termios);
    [DllImport("libc")] private static extern void cfmakeraw(byte[] termios);
}
