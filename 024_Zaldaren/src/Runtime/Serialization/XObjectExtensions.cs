using System.Xml.Linq;

namespace Zaldaren.Runtime.Serialization
{
    /// <summary>
    /// Reads enum attributes written by <see cref="EnumValue.ToXAttribute{T}"/>, and asks for child elements.
    /// </summary>
    public static class XObjectExtensions
    {
        /// <summary>
        /// The attribute's value, or default(T) when the attribute is missing or unreadable.
        /// </summary>
        public static T Attribute<T>(this XElement element, string name) where T : struct
        {
            return element.TryAttribute<T>(name) ?? default;
        }

        public static T Attribute<T>(this XElement element, XName name) where T : struct
        {
            var attribute = element?.Attribute(name);
            return (attribute == null ? null : EnumValue.Parse<T>(attribute.Value)) ?? default;
        }

        /// <summary>
        /// The attribute's value (an enum by name or number), or <paramref name="defaultValue"/>
        /// when the attribute is missing or unreadable.
        /// </summary>
        public static T Attribute<T>(this XElement element, XName name, T defaultValue) where T : struct, System.Enum
        {
            var attribute = element?.Attribute(name);
            return (attribute == null ? null : EnumValue.Parse<T>(attribute.Value)) ?? defaultValue;
        }

        /// <summary>
        /// The attribute's value, or <paramref name="defaultValue"/> when the attribute is missing.
        /// </summary>
        public static bool Attribute(this XElement element, XName name, bool defaultValue)
        {
            return (bool?)element?.Attribute(name) ?? defaultValue;
        }

        /// <summary>
        /// The attribute's value, or <paramref name="defaultValue"/> when the attribute is missing.
        /// </summary>
        public static System.Guid Attribute(this XElement element, XName name, System.Guid defaultValue)
        {
            return (System.Guid?)element?.Attribute(name) ?? defaultValue;
        }

        /// <summary>
        /// The attribute's value, or <paramref name="defaultValue"/> when the attribute is missing.
        /// </summary>
        public static string Attribute(this XElement element, XName name, string defaultValue)
        {
            return (string)element?.Attribute(name) ?? defaultValue;
        }

        /// <summary>
        /// Null when the attribute is missing or its text names no member.
        /// </summary>
        public static T? TryAttribute<T>(this XElement element, string name) where T : struct
        {
            var attribute = element?.Attribute(name);
            return attribute == null ? null : EnumValue.Parse<T>(attribute.Value);
        }

        /// <summary>
        /// True when the element has an attribute of that name.
        /// </summary>
        public static bool HasAttribute(this XElement element, XName name)
        {
            return element.Attribute(name) != null;
        }

        /// <summary>
        /// True when the element has a child element of that name.
        /// </summary>
        public static bool HasElement(this XElement element, XName name)
        {
            return element.Element(name) != null;
        }
    }
}
