using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Zaldaren.Runtime.Serialization
{
    /// <summary>
    /// Writes and reads enum values in XML under their XmlEnum names (the member name where a
    /// member has none); flags combine as space-separated names, as XmlSerializer writes them.
    /// </summary>
    public static class EnumValue
    {
        public static XAttribute ToXAttribute<T>(string name, T value) where T : struct
        {
            return new XAttribute(name, ToXmlString(value));
        }

        public static XAttribute ToXAttribute<T>(XName name, T value) where T : struct
        {
            return new XAttribute(name, ToXmlString(value));
        }

        /// <summary>
        /// The attribute, or null (which XElement.Add skips) when the value is the default value,
        /// so a default is not written.
        /// </summary>
        public static XAttribute ToXAttribute<T>(XName name, T value, T defaultValue) where T : struct
        {
            return EqualityComparer<T>.Default.Equals(value, defaultValue) ? null : ToXAttribute(name, value);
        }

        internal static string ToXmlString<T>(T value) where T : struct
        {
            var names = XmlNames(typeof(T));
            if (names.TryGetValue(value, out var xmlName))
            {
                return xmlName;
            }

            if (typeof(T).IsDefined(typeof(FlagsAttribute), false))
            {
                ulong bits = Convert.ToUInt64(value);
                var parts = names.Where(pair => Convert.ToUInt64(pair.Key) != 0 && (bits & Convert.ToUInt64(pair.Key)) == Convert.ToUInt64(pair.Key))
                                 .Select(pair => pair.Value)
                                 .ToArray();
                if (parts.Length > 0)
                {
                    return string.Join(" ", parts);
                }
            }

            return value.ToString();
        }

        internal static T? Parse<T>(string text) where T : struct
        {
            var byName = XmlNames(typeof(T)).ToDictionary(pair => pair.Value, pair => pair.Key, StringComparer.Ordinal);
            if (byName.TryGetValue(text, out var value))
            {
                return (T)value;
            }

            if (typeof(T).IsDefined(typeof(FlagsAttribute), false) && text.IndexOf(' ') >= 0)
            {
                ulong bits = 0;
                foreach (var part in text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (!byName.TryGetValue(part, out var partValue))
                    {
                        return null;
                    }

                    bits |= Convert.ToUInt64(partValue);
                }

                return (T)Enum.ToObject(typeof(T), bits);
            }

            return Enum.TryParse(text, true, out T parsed) ? parsed : null;
        }

        private static Dictionary<object, string> XmlNames(Type enumType)
        {
            var names = new Dictionary<object, string>();
            foreach (var field in enumType.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var value = field.GetValue(null);
                if (!names.ContainsKey(value))
                {
                    names.Add(value, field.GetCustomAttribute<XmlEnumAttribute>()?.Name ?? field.Name);
                }
            }

            return names;
        }
    }
}
