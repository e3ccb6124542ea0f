using System;
using System.Globalization;
using System.Xml;

namespace Zaldaren.Xml
{
    /// <summary>
    /// Reads attributes of stored XML settings.
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>
        /// The value of the node's attribute <paramref name="name" />, or the default (as invariant text) when the node has none.
        /// </summary>
        public static string GetAttribute(this XmlNode node, string name, object defaultValue)
        {
            XmlAttribute attribute = node.Attributes?[name];
            return attribute != null ? attribute.Value : Convert.ToString(defaultValue, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The value of the node's attribute <paramref name="name" />, or an empty string when the node has none.
        /// </summary>
        public static string GetAttribute(this XmlNode node, string name) => GetAttribute(node, name, null);
    }
}
