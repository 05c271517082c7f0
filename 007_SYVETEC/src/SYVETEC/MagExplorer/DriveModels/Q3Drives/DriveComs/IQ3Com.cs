using SYVETEC.MagExplorer.DriveModels.Q3Drives.Models;
using SYVETEC.MagExplorer.PluginManager.Coms;
using global::PluginManager.Coms.Profile;
using Google.Protobuf;
using System.Threading.Tasks;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;
using System.Threading;

/// <summary>
/// Basic interface for an 'Q3Com' connection established with a <see cref="ComProfile"/>
/// </summary>
internal interface IQ3Com
{
    /// <summary>
    /// Returns true, if the current <see cref="ComProfile"/> is connected.
    /// false if not connected and refuses connection or the profile simply not openened.
    /// </summary>
    bool IsConnected { get; }

    /// <summary>
    /// Current ComProfile connected with the device
    /// </summary>
    ComProfile Profile { get; }

    /// <summary>
    /// Wrapper to access the Serialport
    /// </summary>
    ComWrapper Com { get; }

    /// <summary>
    /// this will send a request without android headers (raw, das pures protobuf)
    /// </summary>
    Task<R> WriteRead<R>(com.syvetec.q3.serial_com.features.Request request,
                         CancellationToken cancellation = default)
        where R : IMessage;

    /// <summary>
    /// this will send a request, with android headers
    /// </summary>
    Task<R> WriteRead<T, R>(CancellationToken cancellation = default)
        where T : IMessage
        where R : IMessage;

    /// <summary>
    /// this will send a request, with android headers
    /// </summary>
    Task<R> WriteRead<T, R>(T request,
                            CancellationToken cancellation = default)
        where T : IMessage
        where R : IMessage;

    /// <summary>
    /// <para>
    /// Gets the drive info for this connection
    /// </para>
    /// Will return a cached result if any available and not older than 1 min
    /// <para/>
    /// forceRequest Ignores any cached values and forcefully requests new info from the drive.<para/>
    /// allowFallback Can be set true to enable the old unreliable drive facility
    /// </summary>
    Task<Q3DriveInfo> GetDriveInfo(bool forceRequest = false,
                                   bool allowFallback = false,
                                   CancellationToken cancellation = default);

    void Close();
}
