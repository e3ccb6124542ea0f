/*
 * Extends the shared slide members with building a bwSlideLayer for its owning bwSlide.
 */
using Zaldaren.Bridgewater.Player.Objects;

namespace Zaldaren.Player;

public interface IPlayerSlideLayer : IPlayerSlideBase
{
    bwSlideLayer GetSlideLayerObject(IPlayerService service, bwSlide slide);
}
