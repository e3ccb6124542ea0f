/*
 * Maps each PlayerSize value to its display text from the resource strings. Any value other than
 * Scaled, Locked or LockedFit throws ArgumentOutOfRangeException.
 */
using System;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Publish.Player;

using Resources = Zaldaren.Design.Properties.Resources;

internal static class PlayerSizeInfo
{
    public static string GetDescription(this PlayerSize playerSize)
    {
        return playerSize switch
        {
            PlayerSize.Scaled => Resources.PlayerSizeScaledModern,
            PlayerSize.Locked => Resources.PlayerSizeLockedModern,
            PlayerSize.LockedFit => Resources.PlayerSizeLockedFit,
            _ => throw new ArgumentOutOfRangeException(nameof(playerSize))
        };
    }
}
