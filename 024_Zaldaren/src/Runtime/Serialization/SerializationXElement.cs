#nullable enable
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Runtime.Serialization
{
    public static partial class Serialization
    {
        /// <summary>
        /// Reads an element stored with <see cref="XElementSerializer"/>.
        /// </summary>
        public static XElement GetXElement(SerializationInfo info, string name)
        {
            return ((XElementSerializer)info.GetValue(name, typeof(XElementSerializer))!).Element;
        }

        /// <summary>
        /// Stores an element in a SerializationInfo as its XML text.
        /// </summary>
        [Serializable]
        public sealed class XElementSerializer : ISerializable
        {
            private const string XmlName = "xml";

            public XElement Element { get; }

            public XElementSerializer(XElement element)
            {
                Element = element;
            }

            private XElementSerializer(SerializationInfo info, StreamingContext context)
            {
                Element = XElement.Parse(info.GetString(XmlName)!);
            }

            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                info.AddValue(XmlName, Element.ToString(SaveOptions.DisableFormatting));
            }
        }
    }
}
