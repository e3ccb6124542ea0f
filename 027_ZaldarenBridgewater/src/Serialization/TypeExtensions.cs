/*
 * Reflection helpers for writing enum values and detecting collection types.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Serialization
{
  internal static class TypeExtensions
  {
    internal static string GetEnumValueString(this Type enumType, object enumValue)
    {
      // Combined flag values or undefined numbers have no matching field, so GetField returns null
      // and the "g" fallback gives text such as "A, B" or the number itself.
      XmlEnumAttribute customAttribute = enumType.GetField(enumValue.ToString())?.GetCustomAttribute<XmlEnumAttribute>();
      string xmlEnumString = customAttribute?.Name;
      if (xmlEnumString == null)
        xmlEnumString = ((Enum)enumValue).ToString("g");
      return xmlEnumString;
    }
    internal static bool IsCollection(this Type type)
    {
      // String implements IEnumerable, so it counts as a collection.
      return type.IsArray || typeof(IEnumerable).IsAssignableFrom(type);
    }
  }
}
