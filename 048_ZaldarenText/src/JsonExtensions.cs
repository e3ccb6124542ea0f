/*
 * Helpers for building the JSON: property adders that skip null or transparent values, and an
 * enumerable that keeps one stored item per hash code while remembering the order in which items
 * were added.
 */
using Zaldaren.Model.Text;
using Zaldaren.Resources;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Zaldaren.Text
{
    static class JsonExtensions
    {
        /// <summary>
        /// Null content adds nothing, and this is how every optional key is left out of the output.
        /// </summary>
        public static void AddProperty(this JObject jObject, string name, Object content)
        {
            if (content == null) return;
            jObject.Add(new JProperty(name, content));
        }
        /// <summary>
        /// Writes nothing for a missing colour, a missing factory, or a colour that resolves to
        /// transparent. Otherwise it writes an HTML colour string.
        /// </summary>
        public static void AddColorProperty(this JObject jObject, string name, TextColor? color, IColorFactory colorFactory)
        {
            if (!color.HasValue || colorFactory == null) return;
            var netColor = colorFactory.GetColor(color.Value);
            if (!netColor.IsTransparent())
            {
                jObject.Add(new JProperty(name, ColorTranslator.ToHtml(netColor)));
            }
        }
    }

    /// <summary>
    /// Items with equal hash codes share one stored instance. The first item added with a given
    /// hash is kept, and each later item with that hash only records a position that returns the
    /// first one.
    /// </summary>
    internal sealed class KeyedArray<T> : IEnumerable<T>
    {
        readonly Dictionary<int, T> uniqueItems;
        readonly List<int> items;

        public KeyedArray()
        {
            uniqueItems = new Dictionary<int, T>();
            items = new List<int>();
        }

        public void Add(T item)
        {
            int hash = item.GetHashCode();
            if (!uniqueItems.ContainsKey(hash)) uniqueItems.Add(hash, item);
            items.Add(hash);
        }

        public T this[int index]
        {
            get
            {
                return uniqueItems[items[index]];
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return (from item in items
                    select uniqueItems[item]).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
