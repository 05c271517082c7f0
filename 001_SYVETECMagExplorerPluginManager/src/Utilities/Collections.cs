using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Threading.Tasks;

namespace SYVETEC.MagExplorer.PluginManager.Utilities;

public static class Collections
{
    /// <summary>
    ///     Returns the index of the first item in <paramref name="it" /> that meets <paramref name="matcher" />'s criteria or
    ///     -1 if no item was found
    /// </summary>
    /// <returns>nonnegative index or -1</returns>
    public static int IndexOfFirst<T>(this IEnumerable<T> it, Func<T, bool> matcher)
    {
        // The sequence is enumerated once and stops at the first match, so later items are never
        // evaluated.
        var i = 0;
        foreach (var item in it)
        {
            if (matcher(item)) return i;
            i++;
        }

        // Returned for an empty sequence as well as when nothing matches.
        return -1;
    }

    #region Parallel Enumerable extension methods

    /// <summary>creates an ImmutableArray of a list of items</summary>
    public static async Task<ImmutableArray<T>> ToImmutableArray<T>(this IAsyncEnumerable<T> values)
    {
        var builder = ImmutableArray.CreateBuilder<T>();
        // Items are added in the order the async sequence yields them, and the whole sequence is
        // awaited before the array is built.
        await foreach (var item in values) builder.Add(item);
        return builder.ToImmutableArray();
    }

    #endregion Parallel Enumerable extension methods
}
