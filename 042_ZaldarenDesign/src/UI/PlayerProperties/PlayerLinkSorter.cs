/*
 * Merges the control list items and the frame links that share one alignment into a single ordered
 * list. Control items form the base list in Index order. Each frame link is then inserted at its
 * own Index, in ascending order, so frame links take their positions and push control items
 * further down.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Publish.Player;

namespace Zaldaren.Design.UI.PlayerProperties
{
    internal static class PlayerLinkSorter
    {
        internal static IEnumerable<object> Sort(PlayerOptionList playerOptionList, List<PlayerFrameLink> playerFrameLinks, string alignment)
        {
            var controlListItems = playerOptionList.ListItems
                .Where(controlListItem => controlListItem.Group == alignment)
                .OrderBy(playerControlListItem => playerControlListItem.Index);

            var frameLinks = playerFrameLinks
                .Where(frameLink => frameLink.Alignment == alignment)
                .OrderBy(playerFrameLink => playerFrameLink.Index);

            var mergedLinks = new List<object>(controlListItems.ToArray());

            foreach (var playerFrameLink in frameLinks)
            {
                // An Index past the end appends. For example, with 3 items, Index 5 lands at
                // position 3, and Index 3 is inserted at the end by Insert. Negative indexes are
                // clamped to 0.
                if (playerFrameLink.Index > mergedLinks.Count)
                {
                    mergedLinks.Add(playerFrameLink);
                }
                else
                {
                    mergedLinks.Insert(System.Math.Max(0,playerFrameLink.Index), playerFrameLink);
                }
            }
            return mergedLinks;
        }
    }
}
