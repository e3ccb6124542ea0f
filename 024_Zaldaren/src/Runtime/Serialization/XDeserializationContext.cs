#nullable enable
using System;
using System.Linq;
using System.Xml.Linq;

namespace Zaldaren.Runtime.Serialization
{
    public sealed class XDeserializationContext : IXDeserializationContext
    {
        private readonly XElement container;
        private readonly IXContext context;

        public IXContext Context => context;

        public XDeserializationContext(XElement container, IXContext context)
        {
            this.container = container;
            this.context = context;
        }

        public IXDeserializationContext CreateChildContext(string name)
        {
            // The child shares the parent's IXContext. If no element matches, the child is built
            // over a null container.
            return new XDeserializationContext(GetElement(name), context);
        }

        /// <summary>
        /// Returns null when the attribute is absent; the match is exact, including namespace.
        /// </summary>
        public XAttribute ? GetAttribute(string name) => container.Attribute(name);

        public T GetEnumAttributeValue<T>(string name) where T : struct, IConvertible => container.Attribute<T>(name);
        public T ? TryGetEnumAttributeValue<T>(string name) where T : struct , IConvertible => container.TryAttribute<T>(name);

        /// <summary>
        /// The match is also case-insensitive. With duplicates the first one in document order
        /// wins, and null is returned when none match.
        /// </summary>
        public XElement GetElement(string localName)
        {
            // We use LocalName here because we don't know the context of the legacy element.
            // InternalsVisibleTo Zaldaren.Core would be ideal for this case;
            // however, the legacy format is being removed and we want to minimise the refactoring work here.
            // We also want to discover possible namespace changes in the new format.
            return container.Elements().FirstOrDefault(element => element.Name.LocalName.Equals(localName , StringComparison.OrdinalIgnoreCase));
        }
    }
}
