/*
 * Lets a stage container find a child stage object on a slide by tag, and add new children through
 * a player service.
 */
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;

namespace Zaldaren.Player;

public interface IPlayerContainer
{
    bwStageObject GetChild(bwSlideBase slideObj, object tag);

    void AddChild(IPlayerService service, bwSlideBase slideObj, bwStageObject stageObj);
}
