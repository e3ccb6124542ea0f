/*
 * String-keyed store whose entries are kept as PropertyBagItemModel children of the wrapped model,
 * so every read, count and enumeration walks the child list. All writes go through the indexer:
 * Add, the dictionary constructor and legacy deserialization all use it, so an existing key is
 * overwritten, not duplicated.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.PropertyBag;

namespace Zaldaren.Design.DataModel
{
    [Serializable]
    public sealed class PropertyBag : ModelItem<PropertyBagModel>, IPropertyBag, IEnumerable<KeyValuePair<string, object>>
    {
        public object this[string propertyName]
        {
            // A missing key and a key stored with a null value both read as null; use Contains to
            // tell them apart.
            get => GetItem(propertyName)?.Value?.Value;
            set
            {
                var item = GetItem(propertyName);
                // A new key is appended at the end, so enumeration follows first-insertion order.
                item ??= Model.AppendChild(new PropertyBagItemModel { Name = new PropertyBagItemKeyModel { Text = propertyName } });
                item.Value.Value = value;
            }
        }

        /// <summary>
        /// This is a linear search that returns the first child whose name matches exactly, using a
        /// case-sensitive ordinal comparison.
        /// </summary>
        PropertyBagItemModel GetItem(string propertyName) =>
            Model.ChildElements
                .OfType<PropertyBagItemModel>()
            .FirstOrDefault(item => (string)item.Name == propertyName);

        public void Remove(string propertyName)
        {
            GetItem(propertyName)?.Remove();
        }

        public void Add(string key, object value)
        {
            this[key] = value;
        }

        public bool Contains(string propertyName)
        {
            return GetItem(propertyName) != null;
        }

        /// <summary>
        /// Recounted on every call by scanning all children.
        /// </summary>
        public int Count => Model.ChildElements.OfType<PropertyBagItemModel>().Count();

        public PropertyBag()
        {
        }
        public PropertyBag(PropertyBagModel model) : base(model) { }

        internal PropertyBag(IDictionary hashTable)
        {
            var enumerator = hashTable.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // Keys are turned into strings, so two keys with the same text become one entry,
                // and the last value written wins.
                this[enumerator.Key.ToString()] = enumerator.Value;
            }
        }



        private PropertyBag(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }


        protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.LegacySetObjectData(info, context);

            // The saved dictionary's entries are replayed through the indexer after the base state
            // has been restored.
            var dictionary = (Dictionary<string, object>)info.GetValue("bag", typeof(Dictionary<string, object>));
            foreach (var kvp in dictionary)
            {
                this[kvp.Key] = kvp.Value;
            }
        }




        static class SerializationConstants
        {
            public const string Bag = "bag";
        }

        /// <summary>
        /// Yields each child's name text and value in the order of the children.
        /// </summary>
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => Model.ChildElements.OfType<PropertyBagItemModel>().Select(item => new KeyValuePair<string, object>(item.Name.Text, item.Value.Value)).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
