/*
 * Base for handlers that wire a player button into content. Create adds a custom-object event
 * named by the subclass, whose one action runs an action group, and then adds that group holding
 * the subclass's action. The static checks recognise the previous, next, finish, submit and
 * submit-all groups and events by exact, case-sensitive name match.
 */
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object;
using Zaldaren.Bridgewater.Player.Objects;

namespace Zaldaren.Design.Publish.Player;

public abstract class ButtonHandler
{
    protected abstract string PlayerEventName { get; }
    protected abstract string PlayerActionGroupName { get; }
    protected abstract bwAction Action { get; }

    public void Create(bwContent content)
    {
        var evt = new bwEvtCustomObject(PlayerEventName);
        // The event and the group share PlayerActionGroupName, so the execute action can find the
        // group added on the next lines.
        evt.AddAction(new bwActExeActionGroup(PlayerActionGroupName));
        content.AddEvent(evt);
        content.AddActionGroup(PlayerActionGroupName).AddAction(Action);
    }

    public static bool IsButtonHandlerActionGroup(bwActionGroup bwActionGroup)
    {
        // These fixed names are not read from the abstract properties, so subclasses must return
        // matching names to be recognised.
        return bwActionGroup.Name == "ActGrpOnPrevButtonClick"
               || bwActionGroup.Name == "ActGrpOnNextButtonClick"
               || bwActionGroup.Name == "ActGrpOnFinishButtonClick"
               || bwActionGroup.Name == "ActGrpOnSubmitButtonClick"
               || bwActionGroup.Name == "ActGrpOnSubmitAllButtonClick";
    }


    public static bool IsButtonHandlerEvent(bwEvent bwEvent)
    {
        return bwEvent is bwEvtCustomObject evt
               && (evt.EventName == "prev_pressed"
                   || evt.EventName == "next_pressed"
                   || evt.EventName == "finish_pressed"
                   || evt.EventName == "submit_pressed"
                   || evt.EventName == "submitall_pressed");
    }
}
