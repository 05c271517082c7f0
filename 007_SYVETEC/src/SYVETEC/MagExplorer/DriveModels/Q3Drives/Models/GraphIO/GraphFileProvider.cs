/*
 * Lists the drive's data-log slots as graph file slots. Both public calls run through the
 * profile's Q3 com task. They ask the drive for log info on each slot index and drop any slot
 * whose log is empty.
 */
using com.syvetec.q3.serial_com.features.data_log;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
using SYVETEC.MagExplorer.Utilities.Utilities;
using System.Collections.Immutable;
using global::PluginManager.Coms.Profile;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.GraphIO;

internal class GraphFileProvider(ComProfile profile) : IGraphFileProvider
{
    private const uint Q3_SLOT_COUNT = 10;

    public async Task<IEnumerable<IGraphFileSlot>> GetSlots(CancellationToken token)
    {
        return await profile.RunQ3ComTask(GetSlots, token)
            .ConfigureAwait(false);
    }

    internal static async Task<IEnumerable<IGraphFileSlot>> GetSlots(IQ3Com com, CancellationToken token)
    {
        ImmutableArray<IGraphFileSlot>.Builder builder = ImmutableArray.CreateBuilder<IGraphFileSlot>(10);
        // Slots 0 to 9 are queried one after another, and each request is awaited before the next
        // is sent. Empty slots are skipped, so the result can hold fewer than ten entries, or
        // none.
        for (uint i = 0; i < Q3_SLOT_COUNT; ++i)
        {
            if (await GetSlot(com, i, token) is { } slot)
            {
                builder.Add(slot);
            }
        }
        return builder.ToImmutable();
    }

    public async Task<IGraphFileSlot?> GetSlotById(uint id, CancellationToken token)
    {
        return await profile.RunQ3ComTask((q3, tk) => GetSlot(q3, id, tk), token)
            .ConfigureAwait(false);
    }

    internal static async Task<Q3GraphFileSlot?> GetSlot(IQ3Com com, uint slotId, CancellationToken token)
    {
        Response_Data_Log_Info rdli = await com.WriteRead<Request_Data_Log_Info, Response_Data_Log_Info>(new Request_Data_Log_Info()
        {
            MDataLogFileIndex = slotId
        }, token)
        .AllowContextSwitch();

        // A slot with an MLogSize of 0 counts as empty and gives null. GetSlots skips it, and
        // GetSlotById passes the null on to its caller.
        return (rdli.MLogSize > 0) ? new Q3GraphFileSlot(com.Profile, rdli) : null;
    }
}
