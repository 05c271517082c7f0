/*
 * Keeps selections keyed by their Value, so each value appears at most once and adding a duplicate
 * key throws. KeyForString and IndexOfFirst scan in list order and return the first hit.
 */
namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint;

public class SelectionList : System.Collections.ObjectModel.KeyedCollection<uint, Selection>
{
    public SelectionList() => _ = this;

    public SelectionList(System.Collections.Generic.IEnumerable<Selection> selections) => AddRange(selections);

    protected override uint GetKeyForItem(Selection item) => item.Value;

    public void AddRange(System.Collections.Generic.IEnumerable<Selection> selections)
    {
        foreach (var selection in selections)
        {
            // A duplicate key throws partway through, and the items added before it stay in the
            // list.
            Add(selection);
        }
    }

    internal bool ShowDataWithText
    {
        get => showDataWithText;
        set
        {
            showDataWithText = value;
            // Only the items present now are updated. Items added later keep their own flag.
            foreach (var i in Items)
            {
                i.ShowValueWithText = value;
            }
        }
    }
    private bool showDataWithText;

    public Selection GetByIndex(int index) => Items[index];

    public void AddRangeIgnoreExistingKeys(System.Collections.Generic.IEnumerable<Selection> selections)
    {
        // Keys already in the list win, and an incoming entry with the same value is skipped.
        AddRange(selections.Where(x => !Contains(x.Value)));
    }

    public uint? KeyForString(string Text)
    {
        foreach (var i in this)
        {
            // Matches either the composed display text, when it is shown, or the raw text.
            if ((i.ShowValueWithText && i.Text == Text) || i.text == Text)
            {
                return i.Value;
            }
        }
        return null;
    }

    public int IndexOfFirst(Func<Selection, bool> matcher)
    {
        int index = 0;
        foreach (var i in this)
        {
            if (matcher(i))
            {
                return index;
            }
            index++;
        }
        return -1;
    }
}
