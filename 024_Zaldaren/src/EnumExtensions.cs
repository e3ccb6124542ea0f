using System;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;

namespace Zaldaren;

/// <summary>
/// Names of enum values as the serialisers write them, and their descriptions as the lists show
/// them.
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

    /// <summary>
    /// The value's [Id] attribute text; null for a member without one.
    /// </summary>
    public static string GetIdAttribute(this Enum value) =>
        value.GetType().GetField(value.ToString(), BindingFlags.Public | BindingFlags.Static)?.GetCustomAttribute<Zaldaren.Enums.IdAttribute>()?.Id;

    /// <summary>
    /// The value's text from the shared resources, keyed by the enum's type name and the value
    /// ("TextAlign_Left"); null when the resources hold none.
    /// </summary>
    private static string GetResourceDescription(Enum value) =>
        Zaldaren.Resources.Properties.Resources.ResourceManager.GetString(value.GetType().Name + "_" + value);

    public static bool HasLocalizedDescription(this Enum value) => !string.IsNullOrEmpty(GetResourceDescription(value));

    /// <summary>
    /// The value's [Description] text, or its name when it has none.
    /// </summary>
    public static string GetDescriptionAttribute(this Enum value)
    {
        var name = value.ToString();
        var field = value.GetType().GetField(name, BindingFlags.Public | BindingFlags.Static);
        return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? name;
    }

    /// <summary>
    /// The value's text in the user's language where the resources hold one, else its
    /// [Description] text or name.
    /// </summary>
    public static string GetLocalizedDescription(this Enum value)
    {
        var text = GetResourceDescription(value);
        return string.IsNullOrEmpty(text) ? value.GetDescriptionAttribute() : text;
    }

    /// <summary>
    /// The member's StringValue text, or its name where it has none.
    /// </summary>
    public static string StringValue(this Enum value)
    {
        var field = value.GetType().GetField(value.ToString());
        return field?.GetCustomAttribute<Zaldaren.Globalization.StringValueAttribute>()?.Value
            ?? field?.GetCustomAttribute<Zaldaren.Attributes.StringValueAttribute>()?.Value
            ?? value.ToString();
    }

    /// <summary>
    /// The defined single flags that a flags value holds, in the order of their values.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<T> GetFlags<T>(this T value) where T : Enum
    {
        var bits = Convert.ToUInt64(value);
        foreach (T flag in Enum.GetValues(typeof(T)))
        {
            var flagBits = Convert.ToUInt64(flag);
            if (flagBits != 0 && (flagBits & (flagBits - 1)) == 0 && (bits & flagBits) == flagBits)
            {
                yield return flag;
            }
        }
    }
}
