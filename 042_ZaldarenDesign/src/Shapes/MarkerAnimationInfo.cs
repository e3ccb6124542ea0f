/*
 * Extension methods that turn a MarkerAnimation value into a display string or into the player's
 * eMarkerType. Each uses a switch over the five known members and throws
 * ArgumentOutOfRangeException for any other value.
 */
using System;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Enums;
using CommonResources = Zaldaren.Resources.Properties.Resources;
using DesignResources = Zaldaren.Design.Properties.Resources;

namespace Zaldaren.Design.Shapes;

public static class MarkerAnimationInfo
{
    /// <summary>
    /// Default gives an empty string rather than a resource text. None uses the shared common
    /// resource, while Swirl, Pulse and Fade read the design resources.
    /// </summary>
    public static string GetDescription(this MarkerAnimation markerAnimation) =>
        markerAnimation switch
        {
            MarkerAnimation.Default => string.Empty,
            MarkerAnimation.None => CommonResources.None,
            MarkerAnimation.Swirl => DesignResources.MarkerAnimationSwirl,
            MarkerAnimation.Pulse => DesignResources.MarkerAnimationPulse,
            MarkerAnimation.Fade => DesignResources.MarkerAnimationFade,
            _ => throw new ArgumentOutOfRangeException(nameof(markerAnimation))
        };

    /// <summary>
    /// Maps one to one onto the player marker type; any value outside the five known members throws
    /// rather than falling back.
    /// </summary>
    public static eMarkerType ConvertToPublishMarkerType(this MarkerAnimation markerAnimation) =>
        markerAnimation switch
        {
            MarkerAnimation.Default => eMarkerType.Default,
            MarkerAnimation.None => eMarkerType.None,
            MarkerAnimation.Swirl => eMarkerType.Swirl,
            MarkerAnimation.Pulse => eMarkerType.Pulse,
            MarkerAnimation.Fade => eMarkerType.Fade,
            _ => throw new ArgumentOutOfRangeException(nameof(markerAnimation))
        };
}
