using System.Collections.Generic;

namespace Zaldaren.Utility;

public static class DictionaryExtensions
{
    /// <summary>
    /// A new dictionary with the entries of both; where a key is in both, the second one's value
    /// wins. Neither input is changed.
    /// </summary>
    public static IDictionary<TKey, TValue> Merge<TKey, TValue>(this IDictionary<TKey, TValue> first, IEnumerable<KeyValuePair<TKey, TValue>> second)
    {
        var merged = new Dictionary<TKey, TValue>(first);
        foreach (var pair in second)
        {
            merged[pair.Key] = pair.Value;
        }

        return merged;
    }

    /// <summary>
    /// The value under the key when there is one of the asked type, else the given default.
    /// </summary>
    /// <summary>
    /// A copy of the dictionary with the key set to the value; the dictionary itself is left as it
    /// is (so a shared empty set of properties can start a chain).
    /// </summary>
    public static IDictionary<TKey, TValue> SetItem<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
    {
        var result = dictionary == null ? new Dictionary<TKey, TValue>() : new Dictionary<TKey, TValue>(dictionary);
        result[key] = value;
        return result;
    }

    public static T FindValue<T>(this IDictionary<string, object> dictionary, string key, T defaultValue)
    {
        return dictionary.TryGetValue(key, out var value) && value is T found ? found : defaultValue;
    }
}
