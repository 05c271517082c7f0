/*
 * Keyed list of menu nodes found by their MenuCode string, built empty or from a sequence.
 */
using System.Collections.ObjectModel;

using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.MenuTree;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;
public class MenuNodeList<T> : KeyedCollection<string, T> where T : MenuNode
{
    protected override string GetKeyForItem(T item)
    {
        return item.MenuCode;
    }
    public MenuNodeList()
    {
    }
    public MenuNodeList(IEnumerable<T> values)
    {
        AddRange(values);
    }
    /// <summary>
    /// Adds in sequence order; a repeated MenuCode throws ArgumentException, and the items before
    /// it stay added.
    /// </summary>
    public void AddRange(IEnumerable<T> values)
    {
        foreach (var item in values)
        {
            Add(item);
        }
    }


}
