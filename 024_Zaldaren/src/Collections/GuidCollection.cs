using System;
using System.Collections;
using System.Collections.Generic;

namespace Zaldaren.Collections
{
    /// <summary>
    /// A list of Guids in the order they were added; a unique list keeps each Guid once.
    /// </summary>
    [Serializable]
    public class GuidCollection : IEnumerable<Guid>
    {
        private readonly List<Guid> items = new List<Guid>();

        private readonly bool unique;

        public GuidCollection(bool unique)
        {
            this.unique = unique;
        }

        public int Count => items.Count;

        public Guid this[int index] => items[index];

        /// <summary>
        /// Adds guid unless the list is unique and already holds it; returns whether it was added.
        /// </summary>
        public bool Add(Guid guid)
        {
            if (unique && items.Contains(guid))
            {
                return false;
            }
            items.Add(guid);
            return true;
        }

        public bool Contains(Guid guid) => items.Contains(guid);

        public bool Remove(Guid guid) => items.Remove(guid);

        public void Clear() => items.Clear();

        public IEnumerator<Guid> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
