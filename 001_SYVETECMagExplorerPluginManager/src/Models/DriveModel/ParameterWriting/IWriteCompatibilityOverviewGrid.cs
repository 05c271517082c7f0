/*
 * Exposes a read-only observable list of write compatibility overview items for a grid.
 */
using SYVETEC.MagExplorer.Utilities.Utilities;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.ParameterWriting
{
    public interface IWriteCompatibilityOverviewGrid
    {
        ReadOnlyObservableList<WriteCompatibilityOverviewItem> OverviewItems { get; }
    }
}
