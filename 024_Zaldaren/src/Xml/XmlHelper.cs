using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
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

        /// <summary>
        /// The text with XML's special characters (&amp; &lt; &gt; &quot; &apos;) escaped, for use in element text or an
        /// attribute value; an empty string for null.
        /// </summary>
        public static string Encode(string value) => value == null ? string.Empty : System.Security.SecurityElement.Escape(value);

        /// <summary>
        /// Writes the value to the file (replacing it) as indented XML with a data contract serializer.
        /// </summary>
        public static void WriteXmlUsingDataContract<T>(FileInfo file, T value)
        {
            using XmlWriter writer = XmlWriter.Create(file.FullName, new XmlWriterSettings { Indent = true });
            new DataContractSerializer(typeof(T)).WriteObject(writer, value);
        }

        /// <summary>
        /// Reads a value written by <see cref="WriteXmlUsingDataContract{T}" />.
        /// </summary>
        public static T ReadXmlUsingDataContract<T>(FileInfo file)
        {
            using XmlReader reader = XmlReader.Create(file.FullName);
            return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
        }
    }
}
