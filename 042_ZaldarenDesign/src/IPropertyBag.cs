using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;

namespace Zaldaren.Design
{
    /// <summary>
    /// String-keyed bag of values that enumerates as key and value pairs.
    /// </summary>
    public interface IPropertyBag : IEnumerable<KeyValuePair<string, object>>
    {
        /// <summary>
        /// Gets or sets a property by name.
        /// </summary>
        object this[string propertyName] { get; set; }

        /// <summary>
        /// Gets the count of properties.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Adds a property.
        /// </summary>
        void Add(string key, object value);

        /// <summary>
        /// Removes a property value.
        /// </summary>
        void Remove(string propertyName);

        /// <summary>
        /// Determines whether or not the property exists.
        /// </summary>
        bool Contains(string propertyName);

        /// <summary>
        /// Creates an xml element representing the property bag.
        /// </summary>
        XElement CreateXElement(IXWriter writer, XName name);
    }
}
