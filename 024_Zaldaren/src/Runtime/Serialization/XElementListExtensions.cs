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
    }
}
