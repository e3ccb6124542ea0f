/*
 * Keeps named values in a string-keyed dictionary that is only created on first access, seeded
 * once from an optional non-generic table. A bag can also be filled by cloning another bag, by
 * reading prop elements from XML, or by serialization. CreateXElement writes a fixed set of value
 * types plus IXSerializable objects, and ReadXElement turns each val form back into a value.
 * GetObjectData, the serialization constructor and Restore all use the same "bag" entry, so their
 * key names must stay in step.
 */
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using System.Xml.Linq;
using System.Drawing;

namespace Zaldaren.Design
{
    [Serializable]
    public sealed class PropertyBag : IHistoryData, ISerializable, IPropertyBag, IEnumerable<KeyValuePair<string, object>>
    {
        /// <summary>
        /// Null until Bag first runs, unless a constructor or Restore assigns it directly.
        /// </summary>
        private Dictionary<string, object> bag;

        /// <summary>
        /// Read only in CreateBag, which runs once, so later changes to this table never reach the
        /// bag.
        /// </summary>
        private readonly IDictionary hashTable;

        private Dictionary<string, object> Bag => bag ?? (bag = CreateBag());

        #region IPropertyBag Members
        public object this[string propertyName]
        {
            get
            {
                // A missing key gives null rather than throwing, so a missing key and a stored
                // null look the same to callers.
                if (Bag.ContainsKey(propertyName))
                    return Bag[propertyName];

                return null;
            }
            set
            {
                // Adds the key or overwrites its value, unlike Add, which throws on a duplicate
                // key.
                Bag[propertyName] = value;
            }
        }
        public void Remove(string propertyName)
        {
            // Removing a key that is not present does nothing.
            if (Bag.ContainsKey(propertyName))
            {
                Bag.Remove(propertyName);
            }
        }
        public void Add(string key, object value)
        {
            Bag.Add(key, value);
        }
        public bool Contains(string propertyName)
        {
            return Bag.ContainsKey(propertyName);
        }
        public int Count => Bag.Count;
        #endregion

        public PropertyBag() {}

        public PropertyBag(IDictionary hashTable)
        {
            this.hashTable = hashTable;
        }

        /// <summary>
        /// Reading other.Bag forces the source's own lazy creation first, and the new bag never
        /// keeps a table reference.
        /// </summary>
        public PropertyBag(PropertyBag other, CopyOptions copyOptions)
        {
            this.bag = ObjectCloner.CloneMember(
                other.Bag,
                copyOptions);
        }

        private Dictionary<string, object> CreateBag()
        {
            var dictionary =  new Dictionary<string, object>();

            if (hashTable is { } container)
            {
                var enumerator = container.GetEnumerator();

                while (enumerator.MoveNext())
                {
                    // Keys are stored by their ToString text, so two table keys with the same text
                    // collapse into one entry, and the later one in enumeration order wins.
                    dictionary[enumerator.Key.ToString()] = enumerator.Value!;
                }
            }

            return dictionary;
        }

        /// <summary>
        /// Loads a new property bag from an XElement.
        /// </summary>
        /// <param name="xelement">XElement containing the prop elements.</param>
        public PropertyBag(XElement xelement, IXContext context)
        {
            ReadXElement(xelement, context);
        }

        public XElement CreateXElement(IXWriter writer, XName name)
        {
            var el = new XElement(name);

            foreach (var item in this.Bag)
            {
                // Null values are not written, so after a write and read the key is absent instead
                // of holding null.
                if (item.Value is null)
                {
                    continue;
                }
                var prop = new XElement("prop", new XElement("key", item.Key));
                var val = new XElement("val");

                // Values implementing IXSerializable write their own element inside val, which
                // ReadXElement makes again through the context's class factory.
                if (item.Value is IXSerializable serializable)
                    val.Add(serializable.CreateXElement(writer));
                else
                {
                    // Any other value type reaches continue and its whole prop element is dropped;
                    // for example, a double value is never written.
                    if (item.Value is string)
                        val.Add(new XElement("str", item.Value));
                    else if (item.Value is int)
                        val.Add(new XAttribute("int", item.Value));
                    else if (item.Value is float)
                        val.Add(new XAttribute("float", item.Value));
                    else if (item.Value is bool)
                        val.Add(new XAttribute("bool", item.Value));
                    else if (item.Value is Size)
                        val.Add(((Size)item.Value).CreateXElement("sz"));
                    else if (item.Value is Point)
                        val.Add(((Point)item.Value).CreateXElement("pt"));
                    else if (item.Value is Guid)
                        val.Add(new XAttribute("g", item.Value));
                    else
                        continue;
                }

                prop.Add(val);
                el.Add(prop);
            }

            return el;
        }

        public void ReadXElement(XElement xelement, IXContext context)
        {
            // Entries are written over existing keys, and keys in the bag that are not in the XML
            // stay as they are.
            foreach (var item in xelement.Elements("prop"))
            {
                var key = item.Element("key").Value;
                var val = item.Element("val");

                // The checks run in this order; a val with a child element that matches none of
                // the known names is built by the context from its first child, an empty val reads
                // as null, and text-only content throws.
                if (val.HasElement("str"))
                    Bag[key] = val.Element("str").Value;
                else if (val.HasAttribute("int"))
                    Bag[key] = (int)val.Attribute("int");
                else if (val.HasAttribute("float"))
                    Bag[key] = (float)val.Attribute("float");
                else if (val.HasAttribute("bool"))
                    Bag[key] = (bool)val.Attribute("bool");
                else if (val.HasElement("sz"))
                    Bag[key] = val.Element("sz").ToSize();
                else if (val.HasElement("pt"))
                    Bag[key] = val.Element("pt").ToPoint();
                else if (val.HasAttribute("g"))
                    Bag[key] = (Guid)val.Attribute("g");
                else if (val.HasElements)
                    Bag[key] = context.Create<object>(val.Elements().First());
                else if (val.IsEmpty)
                    Bag[key] = null;
                else
                    throw new NotSupportedException();
            }
        }

        #region serialization

        /// <summary>
        /// Used when the bag is deserialized; the table reference stays null because the dictionary
        /// arrives already built.
        /// </summary>
        private PropertyBag(SerializationInfo info, StreamingContext context)
        {
            bag = (Dictionary<string, object>)info.GetValue("bag", typeof(Dictionary<string, object>));
        }

        /// <summary>
        /// ToDictionary stores a new copy rather than the live field, under the "bag" name that the
        /// serialization constructor and Restore read back.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The dictionary is built here if not yet accessed, so a bag constructed from a table
            // stores that table's entries.
            info.AddValue("bag", Bag.ToDictionary(x => x.Key, x => x.Value));
        }

        #endregion serialization

        #region IEnumerable Members

        /// <summary>
        /// Hands out the dictionary's own enumerator, so changing the bag during enumeration
        /// throws.
        /// </summary>
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return Bag.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Bag.GetEnumerator();
        }

        #endregion

        #region IHistoryData Members

        public IHistoryState Save()
        {
            return HistoryState.FromISerializable(this, true);
        }

        public void Restore(IHistoryState state)
        {
            // This replaces the whole dictionary, and a Bag that already exists is never rebuilt
            // from the table.
            bag = (Dictionary<string, object>)state.Info.GetValue("bag", typeof(Dictionary<string, object>));
        }

        #endregion
    }
}
