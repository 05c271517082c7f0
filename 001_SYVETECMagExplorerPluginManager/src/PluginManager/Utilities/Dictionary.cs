namespace PluginManager.Utilities;

public static class Dictionary
{
    /// <summary>
    /// Gives the value of the key, adding the one the factory makes when the key is missing.
    /// </summary>
    /// <returns>true when the key was already there</returns>
    public static bool GetOrPut<K, V>(this IDictionary<K, V> dictionary, K key, out V value, Func<V> factory)
    {
        if (dictionary.TryGetValue(key, out value!))
            return true;
        value = factory();
        dictionary.Add(key, value);
        return false;
    }
}
