/*
 * Extension that reports whether the feature tied to a player string is available.
 */
using Zaldaren.Design.Publish.Player;
using Zaldaren.Player.PlayerStrings;

namespace Zaldaren.Design.UI.PlayerTemplate;
internal static class PlayerStringExtensions
{
    internal static bool IsAssociatedFeatureAvailable(this IPlayerString playerString)
    {
        if (playerString.Id.StartsWith("KnownPlayerString.", System.StringComparison.Ordinal))
        {
            return true;
        }

        var data = PlayerStringDataRegistry.GetPlayerFrameString(playerString.Id);

        // Ids with the "KnownPlayerString." prefix count as available, and so do ids with no
        // registry entry.
        return data == null || data.IsFeatureAvailable;
    }
}
