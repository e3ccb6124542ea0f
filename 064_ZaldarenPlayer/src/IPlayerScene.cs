/*
 * Describes a scene by id. Given a player service, it builds the bwScene and returns the scene's
 * slide draws, slides and start slide.
 */
using Zaldaren.Bridgewater.Player.Objects;
using System.Collections.Generic;

namespace Zaldaren.Player;

public interface IPlayerScene
{
    string Id { get; }

    bwScene GetSceneObject(IPlayerService service);

    IList<IPlayerSlideDraw> GetSlideDraws(IPlayerService service);

    IList<IPlayerSlide> GetSlides(IPlayerService service);

    IPlayerSlide GetStartSlide(IPlayerService service);
}
