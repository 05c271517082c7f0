/*
 * Serial-port connection for a serial profile. The constructor settles the port settings, falling
 * back to fixed defaults. Connect opens a SerialPort and hooks its error and disposal events. Each
 * write/read cycle first clears stale bytes from both buffers. The Stream property gives callers
 * the port's base stream, wrapped in a shared StreamRecorder when traffic logging is on. Closing
 * from any path (Disconnect, a port error or DisposeAsync) disposes the port, which raises
 * OnDisconnect; ComProfile uses that event to drop its cached connection.
 */
using System.ComponentModel;
using System.IO.Ports;
using SYVETEC.MagExplorer.PluginManager.Coms;
using SYVETEC.MagExplorer.PluginManager.Utilities;

#pragma warning disable CA1416

namespace PluginManager.Coms;

/// <summary>
/// Represents a instance of com port communication
/// </summary>
public class SerialCom : ComWrapper
{
    private SerialPort? Port;
    private readonly Profile.SerialProfile Profile;
    private readonly Profile.SerialProfileConfig ProfileConfig;
    private readonly NLog.Logger? ComLogger;
    private StreamRecorder? StreamRecorder;
    private Stream? RecordedStream;

    /// <inheritdoc />
    public override event EventHandler? OnDisconnect;

    /// <inheritdoc />
    public override Profile.ComProfile ComProfile => Profile;

    /// <inheritdoc />
    public override TimeSpan MessageThrottle => ProfileConfig.Throttle;


    /// <summary>
    /// Initabilize a <see cref="SerialCom"/> instance
    /// </summary>
    /// <param name="profile">Profile for SerialCom to use</param>
    /// <param name="LogComs">Enables logging of the port traffic</param>
    internal SerialCom(Profile.SerialProfile profile, bool LogComs)
    {
        Profile = profile;
        // A null logger turns off traffic recording in the Stream getter. When it is set, it also
        // serves as the lock object there.
        ComLogger = LogComs ? NLog.LogManager.GetCurrentClassLogger() : null;

        var config = profile.ProfileConfig;
        // A config equal to default(SerialProfileConfig) is treated as unset and replaced by fixed
        // fallback values: Parity.None, StopBits.One, 9600 and one-second timeouts.
        ProfileConfig = config.Equals(default(Profile.SerialProfileConfig)) switch
        {
            true => new
            (
                8, Parity.None, 9600, StopBits.One,
                TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1),
                TimeSpan.Zero
            ),
            _ => profile.ProfileConfig
        };
    }


    /// <summary>
    /// Open com stream and setup port 
    /// </summary>
    public override ValueTask<bool> Connect(CancellationToken cancellation = default)
    {
        // If the port is already open, no new SerialPort is made and the existing one is kept.
        if (!IsConnected)
        {
            // A timeout of zero or less maps to SerialPort.InfiniteTimeout. Otherwise it is cast
            // to whole milliseconds, so 1.5 s becomes 1500 and 0.9 ms becomes 0.
            Port = new(Profile.PortName,
                ProfileConfig.BuadRate,
                ProfileConfig.Parity,
                ProfileConfig.DataBits,
                ProfileConfig.StopBits
            )
            {
                ReadTimeout = ProfileConfig.ReadTimeout.TotalMilliseconds > 0d
                    ? (int)ProfileConfig.ReadTimeout.TotalMilliseconds
                    : SerialPort.InfiniteTimeout,
                WriteTimeout = ProfileConfig.WriteTimeout.TotalMilliseconds > 0d
                    ? (int)ProfileConfig.WriteTimeout.TotalMilliseconds
                    : SerialPort.InfiniteTimeout,
                RtsEnable = false,
                DtrEnable = false
            };

            // Handlers are attached only after Open succeeds, so an Open that throws leaves no
            // event subscriptions behind.
            Port.Open();
            Port.ErrorReceived += Port_ErrorReceived;
            Port.Disposed += OnPortDisposed;
        }

        return ValueTask.FromResult(true);
    }

    /// <inheritdoc />
    protected override async ValueTask OnWriteRead(CancellationToken cancellation)
    {
        // The field is read once into a local so a concurrent Close that nulls Port does not
        // affect this cycle.
        var port = Port;
        if (port is null)
            return;

        var delay = TimeSpan.Zero;

        // Leftover bytes would mix with the next reply. A 27 ms pause follows any clearing; with
        // nothing to clear the delay is zero and completes at once.
        if (port.BytesToRead != 0)
        {
            ComLogger?.Warn("There are {remaining} bytes in the read buffer. Clearing...", port.BytesToRead);
            port.DiscardInBuffer();
            delay = TimeSpan.FromMilliseconds(27);
        }

        if (port.BytesToWrite != 0)
        {
            ComLogger?.Error("There are {remaining} bytes in the write buffer. Clearing...", port.BytesToWrite);
            port.DiscardOutBuffer();
            delay = TimeSpan.FromMilliseconds(27);
        }

        await Task.Delay(delay, cancellation);
    }


    #region ERROR HANDLING

    private void Port_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
    {
        Console.Write($"Error received: {e.EventType}");
        Close();
    }

    #endregion

    /// <inheritdoc />
    public override void Disconnect()
        => Close();

    private void Close()
    {
        // The Port field is set to null whatever its state, so IsConnected reports false
        // afterwards.
        if (Port is { IsOpen: true } port)
        {
            port?.Close();
            port?.Dispose();
        }

        Port = null;
    }

    /// <summary>
    /// Discards all buffers on port
    /// </summary>
    public void DiscardBuffers()
    {
        Port?.DiscardInBuffer();
        Port?.DiscardOutBuffer();
    }

    /// <inheritdoc />
    public override bool IsConnected => Port?.IsOpen ?? false;

    /// <inheritdoc />
    protected override Stream? Stream
    {
        get
        {
            // With logging on, every caller shares one recorder wrapped around the current base
            // stream; it is created again only when the base stream changes.
            if (ComLogger is not null)
            {
                var stream = Port?.BaseStream;
                if (stream is not null)
                {
                    // Locking keeps concurrent getters from each building their own recorder for
                    // the same base stream.
                    lock (ComLogger)
                    {
                        if (!ReferenceEquals(RecordedStream, stream))
                        {
                            // The previous recorder's log is flushed before it is replaced by one
                            // for the new base stream.
                            StreamRecorder?.FlushDataLog();
                            StreamRecorder = new(stream);
                            RecordedStream = stream;
                        }
                    }

                    return StreamRecorder;
                }
            }

            return Port?.BaseStream;
        }
    }

    /// <inheritdoc />
    protected override ValueTask DisposeAsync(bool Disposing)
    {
        // With Disposing false, nothing is closed or flushed.
        if (Disposing)
        {
            Close();
            StreamRecorder?.FlushDataLog();
        }

        return ValueTask.CompletedTask;
    }

    /// <summary>
    /// Runs when the SerialPort component is disposed, for example through Close. It unsubscribes
    /// itself and raises OnDisconnect so listeners can drop this connection.
    /// </summary>
    private void OnPortDisposed(object? sender, EventArgs e)
    {
        ArgumentNullException.ThrowIfNull(sender);

        ((Component)sender).Disposed -= OnPortDisposed;
        OnDisconnect?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Gets available ports on device
    /// </summary>
    /// <returns>List of returned port names, if any</returns>
    public static IEnumerable<string> PortNames()
        => SerialPort.GetPortNames();
}
