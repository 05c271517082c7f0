/*
 * Lookup that returns the stored value, or default(T) (null, 0) when the key is absent.
 */
using System.Diagnostics.CodeAnalysis;

namespace SYVETEC.MagExplorer.Protocols.TFlash.Utilities;

internal static class DictionaryExtensions
{
    /// <summary>
    /// The result may be null even when T is non-nullable.
    /// </summary>
    [return: MaybeNull]
    public static T GetOrDefault<K,T>(this Dictionary<K,T> dict, K key)
    {
        if(dict.TryGetValue(key, out var val))
        {
            return val;
        }
        return default;
    }    
}
