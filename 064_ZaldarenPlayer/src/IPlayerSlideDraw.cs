/*
 * Builds a bwSlideDraw through the player service, reports whether it has slides and returns its
 * slide references.
 */
using Zaldaren.Bridgewater.Player.Objects;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Zaldaren.Player;

[ComVisible(false)]
public interface IPlayerSlideDraw
{
    bwSlideDraw GetSlideDrawObject(IPlayerService service);

    bool HasSlides { get; }

    IList<bwSlideRef> GetSlideRefs();
}
