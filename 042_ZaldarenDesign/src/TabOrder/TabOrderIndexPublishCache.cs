/*
 * Keeps a string-keyed map of tab index values, where a write either inserts or overwrites, and
 * exposes it for enumeration as key/value pairs.
 */
#region

using System.Collections;
using System.Collections.Generic;

#endregion

namespace Zaldaren.Design.TabOrder;

public sealed class TabOrderIndexPublishCache : IEnumerable<KeyValuePair<string, int>>
{
    private readonly IDictionary<string, int> hash = new Dictionary<string, int>();

    /// <summary>
    /// An absent key throws KeyNotFoundException, so check ContainsKey first.
    /// </summary>
    public int this[string value] => hash[value];

    public bool ContainsKey(string key)
        => hash.ContainsKey(key);

    /// <summary>
    /// Works as an upsert: setting "a" to 3 and then to 5 leaves Count at 1 and this["a"] at 5.
    /// </summary>
    public void SetTabIndex(string key, int value)
    {
        if (hash.ContainsKey(key))
        {
            hash[key] = value;
        }
        else
        {
            hash.Add(key, value);
        }
    }

    public void Clear()
        => hash.Clear();

    public int Count => hash.Count;

    public IEnumerator<KeyValuePair<string, int>> GetEnumerator()
        => hash.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator()
        => hash.GetEnumerator();
}
