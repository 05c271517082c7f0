using System.Text;

namespace SYVETEC.MagExplorer.Utilities.Utilities;

/// <summary>
/// Other Extensions for IEnumerable and IAsyncEnumerable
/// </summary>
public static class EnumerableExtensions
{
    /// <summary>
    /// Splits the enumerable by a given key and sorts then groups the value by the key
    /// </summary>
    /// <typeparam name="T">the item type</typeparam>
    /// <typeparam name="K">the key type by which to sort and group the item with</typeparam>
    /// <param name="source">item to sort and group</param>
    /// <param name="GroupSelector">selects the key for which to sort and group</param>
    /// <returns>the sorted and grouped enumeratable</returns>
    public static IEnumerable<KeyValuePair<K, List<T>>> SplitByAndSort<T, K>(this IEnumerable<T> source, Func<T, K> GroupSelector)
        where K : IComparable
    {
        // SortedDictionary keeps the groups in ascending key order. Items within a group stay in
        // source order.
        var outGroups = new SortedDictionary<K, List<T>>();
        foreach (var item in source)
        {
            var groupingKey = GroupSelector(item);
            if (!outGroups.TryGetValue(groupingKey, out var grouLst))
            {
                grouLst = [];
                outGroups.Add(groupingKey, grouLst);

            }
            grouLst.Add(item);
        }
        // The Select stops callers from casting the result back to the dictionary. It runs lazily
        // over groups that are already built.
        return outGroups.Select(kvp => kvp);
    }

    /// <summary>
    /// Computes a string splitting the given enumerable by the given seperator and optionally adding the given prefix and postfix.
    /// </summary>
    /// <typeparam name="T">the type of the items in the enumerable</typeparam>
    /// <param name="values">the enumerable of items to be added</param>
    /// <param name="seperator">the seperator to put between items</param>
    /// <param name="prefix">the prefix to add before the whole string</param>
    /// <param name="postfix">the postfix to add after the whole string</param>
    /// <returns>the final string</returns>
    public static string JoinToString<T>(this IEnumerable<T> values, string seperator = ",", string prefix = "", string postfix = "")
    {
        // With no prefix or postfix, string.Join skips the builder. An empty sequence gives "".
        if (string.IsNullOrEmpty(prefix) && string.IsNullOrEmpty(postfix))
            return string.Join(seperator, values);
        else
        {
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(prefix)) sb.Append(prefix);
            sb.AppendJoin(seperator, values);
            if (!string.IsNullOrEmpty(postfix)) sb.Append(postfix);
            return sb.ToString();
        }
    }
    /// <summary>
    /// Computes a string splitting the given enumerable by the given seperator and optionally adding the given prefix and postfix.
    /// </summary>
    /// <typeparam name="T">the type of the items in the enumerable</typeparam>
    /// <param name="values">the enumerable of items to be added</param>
    /// <param name="seperator">the seperator to put between items</param>
    /// <param name="prefix">the prefix to add before the whole string</param>
    /// <param name="postfix">the postfix to add after the whole string</param>
    /// <returns>the final string</returns>
    public static string JoinToString<T>(this IEnumerable<T> values, char seperator = ',', string prefix = "", string postfix = "")
    {
        // Same as the string-separator overload. If all optional arguments are omitted, a call
        // that passes no separator is ambiguous between the two.
        if (string.IsNullOrEmpty(prefix) && string.IsNullOrEmpty(postfix))
            return string.Join(seperator, values);
        else
        {
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(prefix)) sb.Append(prefix);
            sb.AppendJoin(seperator, values);
            if (!string.IsNullOrEmpty(postfix)) sb.Append(postfix);
            return sb.ToString();
        }
    }
    /// <summary>
    /// Computes a string splitting the given enumerable by the given seperator and optionally adding the given prefix and postfix.
    /// </summary>
    /// <typeparam name="T">the type of the items in the enumerable</typeparam>
    /// <param name="values">the enumerable of items to be added</param>
    /// <param name="seperator">the seperator to put between items</param>
    /// <param name="prefix">the prefix to add before the whole string</param>
    /// <param name="postfix">the postfix to add after the whole string</param>
    /// <returns>the final string</returns>
    public static string JoinToString<T>(this IEnumerable<T> values, char seperator, char prefix, char postfix)
    {
        // Prefix and postfix are always written. An empty sequence with '[' and ']' yields "[]".
        StringBuilder sb = new StringBuilder();
        sb.Append(prefix);
        sb.AppendJoin(seperator, values);
        sb.Append(postfix);
        return sb.ToString();
    }
}
