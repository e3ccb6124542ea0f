/*
 * Maps enum values to and from their serialized names, taken from an attribute on each enum field
 * or, when there is none, from the value's own name.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;

namespace Zaldaren.Design
{
    internal static class EnumHelper
    {
        /// <summary>
        /// Scans every value of T in declaration order and returns the first whose name matches
        /// case-insensitively; if nothing matches, it throws ArgumentException.
        /// </summary>
        public static T FromString<T, U>(string name) where U : Attribute
        {
            foreach (var value in Enum.GetValues(typeof(T)))
            {
                string strvalue = EnumHelper.GetString<T, U>((T)value);

                if (string.Equals(strvalue, name, StringComparison.OrdinalIgnoreCase))
                {
                    return (T)value;
                }
            }

            throw new ArgumentException("Unknown Value");
        }

        /// <summary>
        /// Returns the Name of the first matching attribute, or ToString when the field has none.
        /// </summary>
        public static string GetString<T, U>(T value) where U : Attribute
        {
            var attributes = (XmlEnumAttribute[])value.GetType()
                .GetField(value.ToString())
                .GetCustomAttributes(typeof(U), false);

            if (attributes.Length == 0)
            {
                return value.ToString();
            }

            return attributes[0].Name;
        }
    }
}
