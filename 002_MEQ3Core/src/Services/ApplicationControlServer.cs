/*
 * Hosted service that listens on the "MageGUI" named pipe. It hands each parsed IPCRequest,
 * together with the pipe stream, to the event propagation service. StartAsync starts a background
 * loop that runs only on Windows. Each pass of the loop creates a fresh pipe instance, waits for a
 * client, handles one request, and then disposes the pipe before the next pass. A
 * TaskCompletionSource carries connection failures or cancellation back to the loop and ends it.
 * StopAsync cancels the loop's own token and waits for the background task.
 */
using System.IO;
using System.IO.Pipes;
using System.Runtime.Versioning;
using System.Threading.Channels;
using SYVETEC.MagExplorer.Utilities.Utilities;
using Google.Protobuf;
using MEQ3.Core.IPC;
using Microsoft.Extensions.Hosting;

namespace MEQ3.Core.Services;

/// <summary>
/// Receives Control Commands from the GUI
/// </summary>
internal class ApplicationControlServer : IHostedService
{
    private readonly MEQ3.Core.Contracts.Services.IEventPropagationService eventPropagationService;

    internal const string PipeName = "MageGUI";
    private CancellationTokenSource? stopServerToken;
    private Task? serverTask;

    public ApplicationControlServer(MEQ3.Core.Contracts.Services.IEventPropagationService eps)
    {
        eventPropagationService = eps;
    }

    public Task StartAsync(CancellationToken cancellationToken)
    {
        var cancellation = new CancellationTokenSource();
        // The host's token only affects scheduling of Task.Run. Stopping goes through the separate
        // source stored in stopServerToken.
        serverTask = Task.Run(async () => { await StartIPCServer(cancellation.Token); }, cancellationToken);
        stopServerToken = cancellation;
        return Task.CompletedTask;
    }

    public async Task StopAsync(CancellationToken cancellationToken)
    {
        var task = serverTask;
        if (task is not null)
        {
            stopServerToken?.Cancel();

            try
            {
                // The wait is bounded by the host's shutdown token, so a stuck loop cannot block
                // shutdown indefinitely.
                await task.WaitAsync(cancellationToken);
            }
            catch (OperationCanceledException)
            {
                // This is reached when cancellation reaches the loop through the faulted notifier,
                // or when the host's token ends the wait.
                logger.Debug("Pipe server shut down");
            }
        }
    }

    private async Task StartIPCServer(CancellationToken ct)
    {
        while (!ct.IsCancellationRequested)
        {
            if (OperatingSystem.IsWindows())
            {
                var connectionNotifier = new TaskCompletionSource();
                await StartIPCServerWindows(connectionNotifier, ct).AllowContextSwitch();
                // The notifier is already settled here. If it was faulted, this await throws,
                // which ends the loop and faults serverTask.
                await connectionNotifier.Task.AllowContextSwitch();
            }
            else
            {
                return;
            }
        }
    }

    [SupportedOSPlatform("windows")]
    private async Task StartIPCServerWindows(TaskCompletionSource connectionNotifier, CancellationToken ct)
    {
        try
        {
            // The using declaration disposes the pipe after one request, which closes the
            // connection for the client.
            await using var pipeServer = StartPipeServerStream();

            await pipeServer.WaitForConnectionAsync(ct).AllowContextSwitch();
            connectionNotifier.SetResult();

            try
            {
                // Failures while handling a request are only logged. The notifier has already
                // succeeded, so the loop goes on to the next client.
                await HandleClientRequests(pipeServer).AllowContextSwitch();
            }
            catch (IOException ex)
            {
                logger.Error("Unexpected Client Disconnect", ex);
            }
            catch (Exception ex)
            {
                logger.Error("Unexpected Exception handling request", ex);
            }
        }
        catch (OperationCanceledException ex)
        {
            logger.Debug("Shutting down pipe server");
            // Faulting the notifier with the cancellation exception makes the loop's await throw,
            // so the loop stops.
            connectionNotifier.SetException(ex);
        }
        catch (Exception ex)
        {
            connectionNotifier.SetException(ex);
        }
    }

    [SupportedOSPlatform("windows")]
    private static NamedPipeServerStream StartPipeServerStream()
    {
        // Byte mode carries the length-delimited protobuf framing. MaxAllowedServerInstances lets
        // new instances be created on the same name.
        return new NamedPipeServerStream(PipeName,
            PipeDirection.InOut,
            NamedPipeServerStream.MaxAllowedServerInstances,
            PipeTransmissionMode.Byte,
            PipeOptions.CurrentUserOnly | PipeOptions.Asynchronous
        );
    }

    private async Task HandleClientRequests(Stream serverStream)
    {
        // Exactly one delimited request is read per connection. The synchronous parse runs on the
        // thread pool.
        var request = await Task.Run(() => IPCRequest.Parser.ParseDelimitedFrom(serverStream));

        if (request is not null)
        {
            // Passing the stream lets the service write responses back. The client keeps reading
            // until a response has MoreResponses cleared.
            await eventPropagationService.SendEvent(request, serverStream);
        }
    }

    private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
}
