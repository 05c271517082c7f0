/*
 * Builds a left and a right row list from compare instructions. The enum names those two sides.
 */
namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable
{


    public interface ICompareTable
    {
        (IReadOnlyList<DataRow> left, IReadOnlyList<DataRow> right) View(CompareInstructions ci);
    }

    public enum FilterSortTable { Left, Right }
}
