namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable
{
    using global::PluginManager.FileHandling;

    /// <summary>
    /// Gives the left and right rows filtered for a comparison.
    /// </summary>
    public interface ICompareTable
    {
        (IReadOnlyList<DataRow> Left, IReadOnlyList<DataRow> Right) View(CompareInstructions ci);
    }

    /// <summary>
    /// Selects which side of a comparison a filter or sort applies to.
    /// </summary>
    public enum FilterSortTable { Left, Right }
}
