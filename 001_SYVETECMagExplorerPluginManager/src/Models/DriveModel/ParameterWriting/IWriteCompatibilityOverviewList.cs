/*
 * Exposes a read-only observable list of write compatibility sections for a list.
 */
using SYVETEC.MagExplorer.Utilities.Utilities;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.ParameterWriting
{
    public interface IWriteCompatibilityOverviewList
    {
        ReadOnlyObservableList<WriteCompatibilityListItemSection> OverviewItems { get; }
    }
}
