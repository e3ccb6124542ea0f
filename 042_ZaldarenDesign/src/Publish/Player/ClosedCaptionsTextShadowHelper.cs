/*
 * Maps closed-caption text shadow between its stored string form, the enum and the integer value
 * handed to the player, defaulting to RaisedTextShadow.
 */
using System;
using System.Xml.Serialization;
using Zaldaren.Model.Player;

namespace Zaldaren.Design.Publish.Player;

internal static class ClosedCaptionsTextShadowHelper
{
    public static ClosedCaptionsTextShadow DefaultClosedCaptionsTextShadow => ClosedCaptionsTextShadow.RaisedTextShadow;

    /// <summary>
    /// Null or empty text yields the default; anything else is resolved by EnumHelper against the
    /// enum's XmlEnumAttribute values.
    /// </summary>
    public static ClosedCaptionsTextShadow FromString(string textShadow)
    {
        return string.IsNullOrEmpty(textShadow)
            ? DefaultClosedCaptionsTextShadow
            : EnumHelper.FromString<ClosedCaptionsTextShadow, XmlEnumAttribute>(textShadow);
    }

    public static string GetString(ClosedCaptionsTextShadow value)
    {
        return EnumHelper.GetString<ClosedCaptionsTextShadow, XmlEnumAttribute>(value);
    }

    /// <summary>
    /// Returns 1 for RaisedTextShadow and 0 for None; any other value throws
    /// ArgumentOutOfRangeException naming that value.
    /// </summary>
    public static int GetPlayerObject(ClosedCaptionsTextShadow textShadow)
    {
        switch (textShadow)
        {
            case ClosedCaptionsTextShadow.RaisedTextShadow: return 1;
            case ClosedCaptionsTextShadow.None: return 0;
            default:
                throw new ArgumentOutOfRangeException(textShadow.ToString());
        }
    }
}
