using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;

namespace Zaldaren.DataModel.SimpleTypes
{
    /// <summary>
    /// Turns enum values into their XML text and back: a member marked [XmlEnum] is written under
    /// that name, any other member under its own name.
    /// </summary>
    public static class EnumValueParser
    {
        private sealed class Names
        {
            public readonly Dictionary<string, object> ByText = new Dictionary<string, object>(StringComparer.Ordinal);
            public readonly Dictionary<object, string> ByValue = new Dictionary<object, string>();
        }

        private static readonly ConcurrentDictionary<Type, Names> Cache = new ConcurrentDictionary<Type, Names>();

        private static Names GetNames(Type enumType) => Cache.GetOrAdd(enumType, type =>
        {
            var names = new Names();
            foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var value = field.GetValue(null);
                var text = field.GetCustomAttribute<XmlEnumAttribute>()?.Name ?? field.Name;
                if (!names.ByText.ContainsKey(text))
                {
                    names.ByText.Add(text, value);
                }

                if (!names.ByValue.ContainsKey(value))
                {
                    names.ByValue.Add(value, text);
                }
            }

            return names;
        });

        public static T Parse<T>(string text) where T : struct, IConvertible => (T)Parse(typeof(T), text);

        /// <summary>
        /// Reads the [XmlEnum] name, the member name (any case) or a number; other text throws
        /// ArgumentException.
        /// </summary>
        public static object Parse(Type enumType, string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException(nameof(text));
            }

            if (GetNames(enumType).ByText.TryGetValue(text, out var value))
            {
                return value;
            }

            return Enum.Parse(enumType, text, true);
        }

        public static string ToText<T>(T value) where T : struct => ToText(typeof(T), value);

        /// <summary>
        /// Flag combinations that name no single member are written as the member names joined by
        /// commas, as Enum.ToString does.
        /// </summary>
        public static string ToText(Type enumType, object value) =>
            GetNames(enumType).ByValue.TryGetValue(value, out var text) ? text : value.ToString();
    }
}
