/*
 * Returns outline items for a player service, either top-level only or not. The items can be
 * limited to a list of GUIDs, which defaults to null.
 */
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Objects;
using System;
using System.Collections.Generic;

namespace Zaldaren.Player;

public interface IPlayerOutline
{
    IList<IPlayerOutlineItem> GetItems(IPlayerService service, bool topLevel, List<Guid> constrainTo = null);
}
