using System;
using System.Collections;
using System.Runtime.Serialization;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Collections
{
    /// <summary>
    /// A hashtable that is saved with the object holding it and copied with its values.
    /// </summary>
    [Serializable]
    public class SerializedHashtable : Hashtable
    {
        public SerializedHashtable()
        {
        }

        /// <summary>
        /// The copy holds the same keys, each with a copy of the other table's value.
        /// </summary>
        public SerializedHashtable(SerializedHashtable other, CopyOptions copyOptions)
        {
            foreach (DictionaryEntry entry in other)
            {
                this[entry.Key] = ObjectCloner.CloneMember(entry.Value, copyOptions);
            }
        }

        protected SerializedHashtable(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
