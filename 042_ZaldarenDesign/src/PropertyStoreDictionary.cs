/*
 * Wraps an in-memory dictionary that is loaded once from a single property-store entry as JSON and
 * written back in full after every change. The constructor loads the text for the descriptor.
 * Reads pass straight to the inner dictionary. Each mutating call applies the change first and
 * then serializes the whole dictionary through the store, so the cost of one write grows with the
 * number of entries.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Zaldaren.Design;

public class PropertyStoreDictionary<TKey, TValue> : IDictionary<TKey, TValue>
{
    /// <summary>
    /// Live entries, set once by Load in the constructor; every mutation changes this instance
    /// before it is saved.
    /// </summary>
    private readonly IDictionary<TKey, TValue> values;
    private readonly PropertyStore propertyStore;
    private readonly PropertyStore.Descriptor prop;

    public TValue this[TKey key]
    {
        get => values[key];
        set
        {
            values[key] = value;
            Save();
        }
    }

    public ICollection<TKey> Keys => values.Keys;

    public ICollection<TValue> Values => values.Values;

    public int Count => values.Count;

    public bool IsReadOnly => false;

    public void Add(TKey key, TValue value)
    {
        values.Add(key, value);
        Save();
    }

    public void Add(KeyValuePair<TKey, TValue> item)
    {
        values.Add(item);
        Save();
    }

    public void Clear()
    {
        values.Clear();
        Save();
    }

    public bool Contains(KeyValuePair<TKey, TValue> item) => values.Contains(item);

    public bool ContainsKey(TKey key) => values.ContainsKey(key);

    public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) => values.CopyTo(array, arrayIndex);

    public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => values.GetEnumerator();

    /// <summary>
    /// Saves only when something was actually removed, so removing an absent key returns false and
    /// leaves the stored text untouched.
    /// </summary>
    public bool Remove(TKey key)
    {
        var removed = values.Remove(key);
        if (removed) Save();
        return removed;
    }

    public bool Remove(KeyValuePair<TKey, TValue> item)
    {
        var removed = values.Remove(item);
        if (removed) Save();
        return removed;
    }

    public bool TryGetValue(TKey key, out TValue value) => values.TryGetValue(key, out value);

    public PropertyStoreDictionary(PropertyStore propertyStore, PropertyStore.Descriptor prop)
    {
        this.propertyStore = propertyStore;
        this.prop = prop;
        values = Load();
    }

    private IDictionary<TKey, TValue> Load()
    {
        var s = propertyStore.GetString(prop, string.Empty);
        // Missing or empty stored text starts a new empty dictionary instead of being parsed.
        if (string.IsNullOrEmpty(s))
            return new Dictionary<TKey, TValue>();
        return JsonConvert.DeserializeObject<Dictionary<TKey, TValue>>(s);
    }

    private void Save() => Save(values);

    /// <summary>
    /// Serializes whichever dictionary is passed in, not necessarily this instance's entries, and
    /// writes it under the same descriptor.
    /// </summary>
    internal void Save(IDictionary<TKey, TValue> values)
    {
        propertyStore.SetString(prop, JsonConvert.SerializeObject(values), string.Empty);
    }

    IEnumerator IEnumerable.GetEnumerator() => values.GetEnumerator();
}
