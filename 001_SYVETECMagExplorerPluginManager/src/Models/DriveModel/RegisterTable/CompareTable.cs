/*
 * Pairs the rows of two tables by RowIdentifier into left/right holders, filling a missing side
 * with the subclass's empty row. Subclasses turn these pairs into filtered, sorted left and right
 * views, and the two-parameter form also keeps the typed source tables.
 */
using SYVETEC.MagExplorer.Utilities.Contracts;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;


public abstract class CompareTable<D> : ICompareTable where D : DataRow
{
    protected readonly IReadOnlyCollection<RowHolder> ComparisonItems;

    public abstract (IReadOnlyList<DataRow> left, IReadOnlyList<DataRow> right) View(CompareInstructions ci);
    protected abstract D GetEmptyDataRow();

    protected readonly record struct RowHolder(D Left, D Right);

    protected CompareTable(Table<D> left, Table<D> right)
    {
        var table = new Dictionary<ulong, RowHolder>();
        // If the left table repeats an identifier, the later row replaces the earlier one.
        foreach (var l in left)
            table[l.RowIdentifier] = new(l, GetEmptyDataRow());
        foreach (var r in right)
        {
            // Example: left ids {1,2} and right ids {2,3} give 1:(l1,empty), 2:(l2,r2),
            // 3:(empty,r3).
            if (table.TryGetValue(r.RowIdentifier, out var v))
                table[r.RowIdentifier] = v with { Right = r };
            else
                table[r.RowIdentifier] = new(GetEmptyDataRow(), r);
        }

        ComparisonItems = table.Values;
    }
}
public abstract class CompareTable<T, D> : CompareTable<D> where T : Table<D> where D : DataRow
{
    protected T LeftTable;
    protected T RightTable;

    protected CompareTable(T left, T right) : base(left, right)
    {
        LeftTable = left;
        RightTable = right;
    }
}

public readonly record struct CompareInstructions(Table.FilterAndSortInstructions FilterAndSortInstructions, FilterSortTable FilterSortTable);
