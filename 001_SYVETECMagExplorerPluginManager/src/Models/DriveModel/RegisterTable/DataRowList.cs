/*
 * Keyed list of rows found by RowIdentifier; adding a duplicate identifier throws
 * ArgumentException.
 */
using System.Collections.ObjectModel;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;
public class DataRowList<T> : KeyedCollection<object, T> where T : DataRow
{
    /// <summary>
    /// Keys are boxed ulongs, so a boxed int never matches.
    /// </summary>
    protected override object GetKeyForItem(T item)
    {
        return item.RowIdentifier;
    }

    public DataRowList()
    {
    }
    public DataRowList(IEnumerable<T> values)
    {
        AddRange(values);
    }
    public void AddRange(IEnumerable<T> values)
    {
        foreach (var item in values)
        {
            Add(item);
        }
    }


}
