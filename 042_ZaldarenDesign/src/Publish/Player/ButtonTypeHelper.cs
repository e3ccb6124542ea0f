/*
 * Converts ButtonType values to and from the strings given by their XmlEnum attributes through
 * EnumHelper; a null or empty name yields Animated.
 */
using System.Xml.Serialization;
using Zaldaren.Model.Player;

namespace Zaldaren.Design.Publish.Player;

internal static class ButtonTypeHelper
{
    public static ButtonType DefaultButtonType => ButtonType.Animated;

    public static ButtonType FromString(string? name)
    {
        return string.IsNullOrEmpty(name) ? DefaultButtonType : EnumHelper.FromString<ButtonType, XmlEnumAttribute>(name);
    }

    public static string GetString(ButtonType value)
    {
        return EnumHelper.GetString<ButtonType, XmlEnumAttribute>(value);
    }
}
