/*
 * Streams the entries of one drive data-log slot as GraphFileData. A background producer requests
 * entries one by one over IQ3Com and pushes each response into an unbounded channel. The async
 * iterator drains that channel, counts progress, and optionally adds each item to a DataSet
 * builder before yielding it. Channel completion marks the end of the log.
 */
using SYVETEC.MagExplorer.Utilities.Utilities;

using com.syvetec.q3.serial_com.features.data_log;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Resources;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using System.Runtime.CompilerServices;
using System.Threading.Channels;
using SYVETEC.MagExplorer.Utilities;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.GraphIO;

internal class GraphDataProvider : IGraphDataProvider
{
    /// <summary>
    /// Requests entries 0 through count-1 in order, one awaited round trip each; with count 0
    /// nothing is sent and the channel just completes.
    /// </summary>
    private static async Task GetData(IQ3Com com, uint fileIndex, uint count, ChannelWriter<Response_Data_Log_Data> responseChannel,
        CancellationToken token)
    {
        try
        {
            var i = 0U;
            while (i < count)
            {
                var data = await com.WriteRead<Request_Data_Log_Data, Response_Data_Log_Data>(new Request_Data_Log_Data { MDataLogFileIndex = fileIndex, MDataLogEntryIndex = i }, token).AllowContextSwitch();
                await responseChannel.WriteAsync(data, token).AllowContextSwitch();
                i++;
            }
        }
        catch (Exception e)
        {
            // Completing with the exception makes the consumer's read loop fail instead of ending
            // normally.
            responseChannel.Complete(e);
            throw;
        }
        finally
        {
            // Needed on success; does nothing when the catch already completed the channel.
            responseChannel.TryComplete();
        }
    }

    async IAsyncEnumerable<GraphFileData> IGraphDataProvider.GetData(IQ3Com com, Q3GraphFile.DataSet.Builder builder, Q3GraphFileSlot slot, GraphFileMetadata metadata,
        TaskProgressReporter rep, [EnumeratorCancellation] CancellationToken token)
    {
        var channel = Channel.CreateUnbounded<Response_Data_Log_Data>();

        // A separate task lets further entries be requested while earlier ones are processed.
        var producer = Task.Run(() => GetData(com, slot.SlotId, slot.LogSize, channel.Writer, token).AllowContextSwitch(), token).AllowContextSwitch();

        if (builder is not null)
        {
            await foreach (var data in channel.Reader.ReadAllAsync(token).ConfigureAwait(false))
            {
                rep.Increment();
                var graphFileData = new GraphFileData(metadata, data);
                try
                {
                    builder.Add(graphFileData);
                }
                catch (ArgumentOutOfRangeException e)
                {
                    // Builder range errors are reported as invalid data from the drive.
                    throw new IOException(Resources.DriveComs.ReceivedInvalidData, e);
                }
                yield return graphFileData;
            }
        }
        else
        {
            await foreach (var data in channel.Reader.ReadAllAsync(token).ConfigureAwait(false))
            {
                rep.Increment();
                yield return new GraphFileData(metadata, data);
            }
        }

        // Reached after the channel is drained; surfaces any producer failure.
        await producer;
    }
}
