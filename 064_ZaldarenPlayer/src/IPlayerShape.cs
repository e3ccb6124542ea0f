/*
 * Describes a stage shape: whether it can be published and which container holds it. Its calls
 * build the shape's bwStageObject for a slide and add player events, animations and write-time
 * work to that stage object.
 */
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;

namespace Zaldaren.Player;

public interface IPlayerShape
{
    bool CanPublish { get; }

    IPlayerContainer GetParentContainer { get; }

    bwStageObject GetStageObject(IPlayerService service, bwSlideBase slide);

    /// <summary>
    /// Receives the timeline as well as the service and stage object.
    /// </summary>
    void AddPlayerEvents(IPlayerService service, IPlayerTimeline timeLine, bwStageObject stageObj);

    void AddAnimations(IPlayerService service, bwStageObject stageObj);

    void OnWrite(IPlayerService service, bwStageObject stageObj);
}
