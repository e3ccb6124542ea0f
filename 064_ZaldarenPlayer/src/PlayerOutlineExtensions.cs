using System.Collections.Generic;

namespace Zaldaren.Player;

public static class PlayerOutlineExtensions
{
    /// <summary>
    /// The outline's items outside a publish (no player service), e.g. for the menu preview.
    /// </summary>
    public static IList<IPlayerOutlineItem> GetItems(this IPlayerOutline outline)
    {
        return outline.GetItems(null, false);
    }
}
