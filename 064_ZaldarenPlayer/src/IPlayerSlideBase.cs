/*
 * Holds the members shared by slides and slide layers: id, shapes for a player service, tab order
 * assignment for publishing, and a write hook that receives the built bwSlideBase.
 */
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using System.Collections.Generic;

namespace Zaldaren.Player;

public interface IPlayerSlideBase
{
    string Id { get; }

    IList<IPlayerShape> GetShapes(IPlayerService service);

    void AssignTabOrderForPublish();

    void OnWrite(IPlayerService service, bwSlideBase slideBase);
}
