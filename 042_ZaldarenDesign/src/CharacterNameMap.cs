/*
 * Holds overrides of character names: looking up a key with no entry returns the key itself, so
 * the dictionary stores only names that differ. Each change made through the indexer dispatches a
 * CharacterNameChanged message. The same dictionary is carried through ObjectCloner copies,
 * through XML as item elements with key and value attributes, and through ISerializable data used
 * for history snapshots. Restore swaps in a snapshot's dictionary and reports every added, removed
 * or changed key in one message.
 */
using Zaldaren.ApplicationDispatcher;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design
{

    [Serializable]
    public sealed class CharacterNameMap : IHistoryData, IXSerializable
    {
        public const string LocalName = "characterNameMap";
        /// <summary>
        /// Counts only stored overrides, not names that map to themselves.
        /// </summary>
        public int Count => map.Count;
        /// <summary>
        /// Uses the default string comparer, so keys are compared case-sensitively.
        /// </summary>
        private Dictionary<string, string> map = [];

        public CharacterNameMap()
        {
        }

        public CharacterNameMap(CharacterNameMap other, CopyOptions copyOptions)
        {
            map = ObjectCloner.CloneMember(other.map, copyOptions);
        }

        public CharacterNameMap(XElement xelement, IXContext context)
        {
            ReadXElement(xelement, context);
        }

        /// <summary>
        /// Runtime serialization constructor; it reads the dictionary that GetObjectData stores
        /// under the Map key.
        /// </summary>
        private CharacterNameMap(SerializationInfo info, StreamingContext context)
        {
            map = (Dictionary<string, string>)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, SerializationConstants.Map, typeof(Dictionary<string, string>));
        }

        public string this[string key]
        {
            // A null key or a key with no entry comes back unchanged: with {"A":"Alice"},
            // this["A"] is "Alice" and this["B"] is "B".
            get => key is not null && map.TryGetValue(key, out string? value) ? value : key;
            set
            {
                // Setting a name back to itself deletes the entry instead of storing an identity
                // pair, and a change message is dispatched only if an entry was actually removed.
                if (key == value)
                {
                    if (map.Remove(key))
                        Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Messages.CharacterNameChanged(key));
                    return;
                }
                // A message is sent even when the key already held this same value.
                map[key] = value;
                Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Messages.CharacterNameChanged(key));
            }
        }

        /// <summary>
        /// ToDictionary builds a new dictionary, so the stored state does not follow later edits to
        /// map.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context) => info.AddValue(SerializationConstants.Map, map.ToDictionary(keyValuePair => keyValuePair.Key, keyValuePair => keyValuePair.Value));

        /// <summary>
        /// The writer must be an IModelWriter, or the cast throws; the feature reference is added
        /// before the element is built.
        /// </summary>
        public XElement CreateXElement(IXWriter writer, XName name)
        {
            ((IModelWriter)writer).AddFeatureReference(ManifestFeatures.MediaLibraryCharacterMap.FeatureName);
            return map.CreateXElement(name,
                item => new XElement(SerializationConstants.Item,
                    new XAttribute(SerializationConstants.Key, item.Key),
                    new XAttribute(SerializationConstants.Value, item.Value)));
        }

        public void ReadXElement(XElement xelement, IXContext context)
        {
            // Replaces the whole map; a repeated key or a missing key attribute makes ToDictionary
            // throw.
            map = xelement.Elements(SerializationConstants.Item).ToDictionary(
                item => (string)item.Attribute(SerializationConstants.Key),
                item => (string)item.Attribute(SerializationConstants.Value));
        }

        public IHistoryState Save()
        {
            return HistoryState.FromISerializable(this, true);
        }

        /// <summary>
        /// Reads the snapshot under the same Map key that GetObjectData writes.
        /// </summary>
        public void Restore(IHistoryState state)
        {
            var oldMap = map;
            map = (Dictionary<string, string>)Zaldaren.Runtime.Serialization.Serialization.GetValue(state.Info, SerializationConstants.Map, typeof(Dictionary<string, string>));
            // Example: old {A:x, B:y} and new {B:z, C:w} give removed A, added C and changed B, so
            // changed is [A, C, B].
            var changed = oldMap.Keys.Except(map.Keys) // get keys in the old list that don't exist in the new list
                    .Union(map.Keys.Except(oldMap.Keys)) // get items in the new list that don't exist in the old list
                    .Union(map.Where(item => oldMap.ContainsKey(item.Key) && item.Value != oldMap[item.Key]).Select(item=>item.Key)) // values have changed
                    .Distinct()
                    .ToList();
            // Restoring an identical snapshot dispatches nothing.
            if (changed.Count > 0)
                Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Messages.CharacterNameChanged(changed.ToArray()));
        }

        
        public static class Messages
        {
            /// <summary>
            /// Carries one key from the indexer, or every changed key from Restore.
            /// </summary>
            public sealed class CharacterNameChanged(params string[] names)
            {
                public string[] Names { get; } = names;
            }
        }

        /// <summary>
        /// These names appear in saved XML and serialized data, so renaming them stops existing
        /// data from being read.
        /// </summary>
        private static class SerializationConstants
        {
            public const string Map = "map";
            public const string Item = "data";
            public const string Key = "key";
            public const string Value = "value";
        }
    }
}
