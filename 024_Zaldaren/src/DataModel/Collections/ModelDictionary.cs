/*
 * Dictionary whose entries are stored as key/value child elements of a model, with an in-memory
 * Dictionary as a cache for every read. Writes go to both the model and the cache. Setting Model
 * or constructing from one rebuilds the cache from the model's children. Adding a null value
 * removes the child from the model but still stores null in the cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.DataModel.Collections
{
    public sealed class ModelDictionary<TModel,TChildModel,TKey, TValue> : IDictionary<TKey, TValue>
        where TModel : ModelCompositeElement, new()
        where TChildModel : ModelElement, IModelKeyValuePair<TKey, TValue>, new()
	{
        private TModel model;

        public TModel Model
        {
            // Created on first access, so the IDictionary constructor gets a fresh model on its
            // first Add.
            get { return model ?? (model = new TModel()); }
            set
            {
                if (model != value)
                {
                    model = value;
                    OnModelChanged();
                }
            }
        }

        private readonly IDictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>();

		public ModelDictionary(TModel model)
		{
			this.model = model;
            OnModelChanged();
		}

        private void OnModelChanged()
        {
            dictionary.Clear();
            // If two children share a key, the later one wins in the cache.
            foreach (IModelKeyValuePair<TKey, TValue> child in Model.ChildElements.OfType<IModelKeyValuePair<TKey, TValue>>())
            {
                    dictionary[child.Key] = child.Value;
            }
        }

		public ModelDictionary(IDictionary<TKey, TValue> value)
		{
			foreach (var valuepair in value)
			{
				Add(valuepair.Key, valuepair.Value);
			}
		}

		#region IDictionary<TKey,TValue> Members


		public bool ContainsKey(TKey key)
		{
			return dictionary.ContainsKey(key);
		}

		public ICollection<TKey> Keys
		{
			get { return dictionary.Keys; }
		}

		public bool Remove(TKey key)
		{
			// Only the first child with a matching key is removed from the model. The return value
			// reflects the cache alone.
			var child = Model.ChildElements.OfType<IModelKeyValuePair<TKey, TValue>>().FirstOrDefault(childModel => Equals(childModel.Key, key)) as ModelElement;
			if (child != null)
				Model.RemoveChild(child);
			return dictionary.Remove(key);
		}

		public bool TryGetValue(TKey key, out TValue value)
		{
			return dictionary.TryGetValue(key, out value);
		}

		public ICollection<TValue> Values
		{
			get { return dictionary.Values; }
		}

		public TValue this[TKey key]
		{
			get { return dictionary[key]; }
			// Setting through the indexer never throws on an existing key, because Add overwrites
			// it.
			set { Add(key, value); }
		}

		#endregion

		#region ICollection<KeyValuePair<TKey,TValue>> Members

		public void Add(KeyValuePair<TKey, TValue> item)
		{
            Add(item.Key, item.Value);
        }

        public void Add(TKey key, TValue value)
        {
            // Looks for a child with the key. A non-null value with no child appends a new child,
            // while an existing child is updated, or removed when the value is null. The cache
            // then takes the value even when it is null, so ContainsKey stays true.
            var child = Model.ChildElements.OfType<TChildModel>().FirstOrDefault(childModel => Equals(childModel.Key, key));
            if (child == null && value != null)
            {
                child = new TChildModel { Key = key, Value = value };
                Model.AppendChild(child);
            }
            if (child != null)
            {
                if (value == null)
                {
                    Model.RemoveChild(child);
                }
                else
                {
                    child.Value = value;
                }
            }
            dictionary[key] = value;
        }

		public void Clear()
		{
			dictionary.Clear();
			Model.RemoveAllChildren();
		}

		public bool Contains(KeyValuePair<TKey, TValue> item)
		{
			return dictionary.Contains(item);
		}

		public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
		{
			dictionary.CopyTo(array, arrayIndex);
		}

		public int Count
		{
			get { return dictionary.Count; }
		}

		public bool IsReadOnly
		{
			// Taken from the inner Dictionary, which reports false.
			get { return dictionary.IsReadOnly; }
		}

		public bool Remove(KeyValuePair<TKey, TValue> item)
		{
			// Removes only when both the key and the value match the cached pair.
			return Contains(item) && Remove(item.Key);
		}

		#endregion

		#region IEnumerable<KeyValuePair<TKey,TValue>> Members

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			return dictionary.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return dictionary.GetEnumerator();
		}

		#endregion

	}
}
