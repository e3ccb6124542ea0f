/*
 * Maps closed-caption placement between its stored string form, the enum and the integer value
 * handed to the player, defaulting to BottomOverVideo.
 */
using System;
using System.Xml.Serialization;
using Zaldaren.Model.Player;

namespace Zaldaren.Design.Publish.Player;

internal static class ClosedCaptionsPlacementHelper
{
    public static ClosedCaptionsPlacement DefaultClosedCaptionsPlacement => ClosedCaptionsPlacement.BottomOverVideo;

    /// <summary>
    /// Null or empty text yields the default; anything else is resolved by EnumHelper against the
    /// enum's XmlEnumAttribute values.
    /// </summary>
    public static ClosedCaptionsPlacement FromString(string placement)
    {
        return string.IsNullOrEmpty(placement)
            ? DefaultClosedCaptionsPlacement
            : EnumHelper.FromString<ClosedCaptionsPlacement, XmlEnumAttribute>(placement);
    }

    public static string GetString(ClosedCaptionsPlacement value)
    {
        return EnumHelper.GetString<ClosedCaptionsPlacement, XmlEnumAttribute>(value);
    }

    /// <summary>
    /// Returns 100 for BottomOverVideo and 0 for BottomBelowVideo; any other value throws
    /// ArgumentOutOfRangeException naming that value.
    /// </summary>
    public static int GetPlayerObject(ClosedCaptionsPlacement placement)
    {
        switch (placement)
        {
            case ClosedCaptionsPlacement.BottomOverVideo: return 100;
            case ClosedCaptionsPlacement.BottomBelowVideo: return 0;
            default:
                throw new ArgumentOutOfRangeException(placement.ToString());
        }
    }
}
