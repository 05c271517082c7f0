/*
 * Sends GUI commands (open a new window, open files) to another process as length-delimited
 * protobuf messages over the local "MageGUI" named pipe. Each public method builds an IPCRequest
 * and waits for the first response of the expected message type, with a one-second limit. On
 * Windows, a background pipe exchange writes each parsed response into an unbounded channel, and
 * an async enumerator yields responses from that channel. The exchange keeps reading until a
 * response has MoreResponses cleared. On other systems no pipe is opened, and the send fails with
 * IOException.
 */
using System.IO.Pipes;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Threading.Channels;
using SYVETEC.MagExplorer.Utilities.Utilities;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using MEQ3.Core.Contracts.Services;
using MEQ3.Core.IPC;
using MEQ3.Core.IPC.GUI;

// ReSharper disable InvertIf

namespace MEQ3.Core.Services;

/// <summary>
/// Used to send GUI instructions to the running Backend.
/// </summary>
public class ApplicationControlClient : IApplicationControlClient
{
    #region Commands sent to create a GUI window
    internal const string _NewWindow = "NewWindow";
    public static string NewWindow => _NewWindow;
    #endregion

    public Task SendOpenWindow()
    {
        var request = new IPCRequest { GuiRequest = new GuiRequest { NewWindow = new RequestNewGuiWindow() } };
        // The continuation rethrows any failure of the send into the returned Task and drops the
        // Acknowleged value.
        return SendRequestSingleResponse<Acknowleged>(request).ContinueWith(t => t.GetAwaiter().GetResult());
    }

    public Task SendOpenFile(IEnumerable<string> file)
    {
        var request = new IPCRequest { GuiRequest = new GuiRequest { OpenFile = new GuiOpenFile { FilePath = { file } } } };
        return SendRequestSingleResponse<Acknowleged>(request).ContinueWith(t => t.GetAwaiter().GetResult());
    }

    private async Task<R> SendRequestSingleResponse<R>(IPCRequest request) where R : IMessage
    {
        // The one-second budget covers waiting for the first channel item. If it elapses, the
        // enumeration throws OperationCanceledException.
        var cts = new CancellationTokenSource(TimeSpan.FromMilliseconds(1000));

        await foreach (var res in SendIPCClientRequest<R>(request, cts.Token).WithCancellation(cts.Token))
        {
            // Only the first response is used. Returning here ends the enumeration.
            return res;
        }

        // This is reached when the enumerator yields nothing, for example on non-Windows systems,
        // where the iterator ends at once.
        throw new IOException();
    }

    private async IAsyncEnumerable<R> SendIPCClientRequest<R>(IPCRequest request, [EnumeratorCancellation] CancellationToken ct) where R : IMessage
    {
        var channel = Channel.CreateUnbounded<R>();
        Task writeTask;

        if (OperatingSystem.IsWindows())
            writeTask = WriteReadWindows(request, channel.Writer);
        else
            yield break;

        await foreach (var res in channel.Reader.ReadAllAsync(ct).WithCancellation(ct).ConfigureAwait(false))
        {
            yield return res;
        }

        await writeTask;
    }

    [SupportedOSPlatform("windows")]
    private static async Task WriteReadWindows<R>(IPCRequest request, ChannelWriter<R> responseHandler) where R : IMessage
    {
        // "." targets the local machine, and CurrentUserOnly limits the pipe to the same user. The
        // name must match the server's PipeName.
        var pipeClientStream = new NamedPipeClientStream(".", "MageGUI",
            PipeDirection.InOut,
            PipeOptions.CurrentUserOnly | PipeOptions.Asynchronous
        );

        try
        {
            // Waits up to ten seconds for a server instance to accept the connection.
            await pipeClientStream.ConnectAsync(TimeSpan.FromSeconds(10), CancellationToken.None).AllowContextSwitch();

            // The synchronous protobuf write runs on the thread pool. The length prefix lets the
            // server read exactly one message.
            await Task.Run(() => request.WriteDelimitedTo(pipeClientStream));

            await GetResponses(pipeClientStream, responseHandler);
        }
        finally
        {
            if (pipeClientStream != null) await pipeClientStream.DisposeAsync();
        }
    }

    private static async Task GetResponses<R>(Stream com, ChannelWriter<R> responseHandler)
    {
        // Receive server response, stop if there are no more responses
        IPCResponse response;

        do
        {
            response = await Task.Run(() => IPCResponse.Parser.ParseDelimitedFrom(com));

            // Protobuf reflection finds which field of the response's first oneof is set. The
            // result is null when no case is set.
            var accessor = ((IMessage)response).Descriptor.Oneofs[0].Accessor.GetCaseFieldDescriptor(response)?.Accessor;

            if (accessor is null)
                throw new IOException();

            if (accessor.HasValue(response))
            {
                var e = accessor.GetValue(response);

                // The set field must be of type R, so SendOpenWindow accepts only an Acknowleged
                // payload. Any other payload is treated as a protocol error.
                if (e is R res)
                    await responseHandler.WriteAsync(res);
                else
                    throw new IOException();
            }
            else
                throw new IOException();
        } while (response.MoreResponses);
    }
}
