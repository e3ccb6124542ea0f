using System;
using System.Xml.Linq;

namespace Zaldaren.Runtime.Serialization
{
    /// <summary>
    /// Writes a serializer's values into an element: attributes (enums by their saved names, as
    /// XDeserializationContext reads them back), child elements and the media they reference.
    /// </summary>
    public sealed class XSerializationContext : IXSerializationContext
    {
        private readonly XElement container;

        public XSerializationContext(XElement container, IXWriter writer)
        {
            this.container = container;
            Writer = writer;
        }

        public IXWriter Writer { get; }

        public void AddAttribute(string name, object value)
        {
            if (value != null)
            {
                container.Add(new XAttribute(name, value));
            }
        }

        public void AddEnumAttribute<T>(string name, T value) where T : struct =>
            container.Add(EnumValue.ToXAttribute(name, value));

        public void AddElement(XElement element) => container.Add(element);

        /// <summary>The media is referenced from the part being written, so it is saved with it.</summary>
        public void AddMediaReference(Guid guid) => Writer?.AddMediaReference(guid);
    }
}
