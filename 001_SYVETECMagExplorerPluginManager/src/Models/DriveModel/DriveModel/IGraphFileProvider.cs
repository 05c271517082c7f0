/*
 * Lists the graph file slots a source holds, either all of them or one by numeric id. Each call is
 * asynchronous and can be cancelled.
 */
namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    public interface IGraphFileProvider
    {
        Task<IEnumerable<IGraphFileSlot>> GetSlots(CancellationToken token = default);

        Task<IGraphFileSlot> GetSlotById(uint id, CancellationToken token = default);
    }
}
