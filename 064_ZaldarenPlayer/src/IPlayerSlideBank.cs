/*
 * Builds the bwSlideBank object and lists the bank's slides through the player service.
 */
using Zaldaren.Bridgewater.Player.Objects;
using System.Collections.Generic;

namespace Zaldaren.Player;

public interface IPlayerSlideBank
{
    bwSlideBank GetSlideBankObject(IPlayerService service);

    IList<IPlayerSlide> GetSlides(IPlayerService service);
}
