using System;
using System.Reflection;
using System.Xml.Serialization;

namespace Zaldaren;

/// <summary>
/// Names of enum values as the serialisers write them.
/// </summary>
public static class EnumExtensions
{
    /// <summary>
    /// The value's name with its first letter lower-cased: RightToLeft gives "rightToLeft".
    /// </summary>
    public static string ToCamelCaseString(this Enum value)
    {
        var name = value.ToString();
        return name.Length == 0 ? name : char.ToLowerInvariant(name[0]) + name.Substring(1);
    }

    /// <summary>
    /// The value's [XmlEnum] attribute; for a member without one, an attribute naming the member.
    /// </summary>
    public static XmlEnumAttribute GetXmlEnum(this Enum value)
    {
        var name = value.ToString();
        var field = value.GetType().GetField(name, BindingFlags.Public | BindingFlags.Static);
        return field?.GetCustomAttribute<XmlEnumAttribute>() ?? new XmlEnumAttribute(name);
    }
}
