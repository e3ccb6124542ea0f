/*
 * Declares one hook that creates an action for a trigger and its bwObject inside an IActionList,
 * given a player service and a context.
 */
using Zaldaren.Player;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Design.Shapes;
using Autofac;

namespace Zaldaren.Design.Triggers;

public interface IActionPublisher
{
    void CreateAction(IActionList actionList, IPlayerService service, ITriggerBase trigger,
        bwObject bwObject, object context);
}
