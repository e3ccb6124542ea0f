using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Zaldaren.Runtime.Serialization
{
    /// <summary>
    /// Writes a list as an element holding one child element per item and reads it back.
    /// </summary>
    public static class XElementListExtensions
    {
        public static XElement CreateXElement<T>(this IEnumerable<T> items, XName name, Func<T, XElement> createItem)
        {
            return new XElement(name, items.Select(createItem));
        }

        /// <summary>
        /// A missing element reads as an empty list.
        /// </summary>
        public static List<T> ToList<T>(this XElement element, Func<XElement, T> readItem)
        {
            return element?.Elements().Select(readItem).ToList() ?? new List<T>();
        }

        /// <summary>
        /// The child elements read as a set; a missing element reads as an empty set.
        /// </summary>
        public static HashSet<T> ToHashSet<T>(this XElement element, Func<XElement, T> readItem)
        {
            return new HashSet<T>(element?.Elements().Select(readItem) ?? Enumerable.Empty<T>());
        }

        /// <summary>
        /// The child elements read as a dictionary (a later key replaces an earlier one); a missing
        /// element reads as an empty dictionary.
        /// </summary>
        public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>(this XElement element, Func<XElement, TKey> readKey, Func<XElement, TValue> readValue)
        {
            var result = new Dictionary<TKey, TValue>();
            foreach (var child in element?.Elements() ?? Enumerable.Empty<XElement>())
            {
                result[readKey(child)] = readValue(child);
            }

            return result;
        }
    }
}
