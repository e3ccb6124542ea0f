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
        /// The node's attribute <paramref name="name" /> read as a <typeparamref name="T" /> (invariant text), or the
        /// default when the node has none.
        /// </summary>
        public static T ParseAttribute<T>(XmlNode node, string name, T defaultValue)
        {
            XmlAttribute attribute = node.Attributes?[name];
            return attribute != null ? (T)Convert.ChangeType(attribute.Value, typeof(T), CultureInfo.InvariantCulture) : defaultValue;
        }

        /// <summary>
        /// The first child element of the node named <paramref name="childNodeName" />, or null when it has none.
        /// </summary>
        public static XmlNode GetChildNode(XmlNode parentNode, string childNodeName)
        {
            foreach (XmlNode child in parentNode.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element && child.Name == childNodeName)
                {
                    return child;
                }
            }

            return null;
        }

        /// <summary>
        /// The value of the node's attribute <paramref name="name" />, or an empty string when the node has none.
        /// </summary>
        public static string GetAttribute(this XmlNode node, string name) => GetAttribute(node, name, null);

        /// <summary>
        /// The text with XML's special characters (&amp; &lt; &gt; &quot; &apos;) escaped, for use in element text or an
        /// attribute value; an empty string for null.
        /// </summary>
        public static string Encode(this string value) => value == null ? string.Empty : System.Security.SecurityElement.Escape(value);

        /// <summary>
        /// Sets the attribute on the element at <paramref name="path" /> (element names separated by '/') under
        /// <paramref name="parent" />, creating the missing elements of the path; the value is written as invariant
        /// text.
        /// </summary>
        public static void SetAttribute<T>(this XmlDocument document, XmlNode parent, string path, string attributeName, T value)
        {
            XmlNode node = parent;
            foreach (var name in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                node = node.SelectSingleNode(name) ?? node.AppendChild(document.CreateElement(name));

            var attribute = node.Attributes[attributeName] ?? node.Attributes.Append(document.CreateAttribute(attributeName));
            attribute.Value = Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The XML text loaded into a document (malformed text throws XmlException).
        /// </summary>
        public static XmlDocument XmlAsDocument(this string xml)
        {
            var document = new XmlDocument();
            document.LoadXml(xml);
            return document;
        }

        /// <summary>
        /// The object serialized by XmlSerializer as an XML fragment: its element alone, without the XML declaration
        /// and the xsi/xsd namespace declarations.
        /// </summary>
        public static string CreateXmlFragment<T>(T value)
        {
            var namespaces = new System.Xml.Serialization.XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            var settings = new XmlWriterSettings { OmitXmlDeclaration = true };
            using var text = new StringWriter(CultureInfo.InvariantCulture);
            using (var writer = XmlWriter.Create(text, settings))
                new System.Xml.Serialization.XmlSerializer(value?.GetType() ?? typeof(T)).Serialize(writer, value, namespaces);
            return text.ToString();
        }

        /// <summary>
        /// The object serialized as an XML fragment, as <see cref="CreateXmlFragment{T}(T)" />, under a root element of
        /// the given name.
        /// </summary>
        public static string CreateXmlFragment<T>(this T value, string rootElementName)
        {
            var namespaces = new System.Xml.Serialization.XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            var settings = new XmlWriterSettings { OmitXmlDeclaration = true };
            using var text = new StringWriter(CultureInfo.InvariantCulture);
            using (var writer = XmlWriter.Create(text, settings))
                new System.Xml.Serialization.XmlSerializer(value?.GetType() ?? typeof(T), new System.Xml.Serialization.XmlRootAttribute(rootElementName)).Serialize(writer, value, namespaces);
            return text.ToString();
        }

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
