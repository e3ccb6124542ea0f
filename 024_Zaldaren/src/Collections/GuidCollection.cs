using System;
using System.Collections;

namespace Zaldaren.Collections
{
    /// <summary>
    /// A list of ids; a unique list takes each id once.
    /// </summary>
    [Serializable]
    public class GuidCollection : CollectionBase
    {
        private readonly bool unique;

        public GuidCollection(bool unique)
        {
            this.unique = unique;
        }

        public Guid this[int index] => (Guid)List[index];

        public void Add(Guid guid)
        {
            if (unique && Contains(guid))
            {
                return;
            }

            List.Add(guid);
        }

        public bool Contains(Guid guid) => List.Contains(guid);
    }
}
