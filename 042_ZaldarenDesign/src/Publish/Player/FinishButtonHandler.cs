/*
 * Button handler that ties the player's finish event and action group to an action that triggers
 * slide finish.
 */
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Navigation;

namespace Zaldaren.Design.Publish.Player;

public sealed class FinishButtonHandler : ButtonHandler
{
    public const string EventName = "finish_pressed";
    
    public const string ActionGroupName = "ActGrpOnFinishButtonClick";

    protected override string PlayerEventName => EventName;

    protected override string PlayerActionGroupName => ActionGroupName;

    /// <summary>
    /// A new action object is created on every read.
    /// </summary>
    protected override bwAction Action => new bwActTriggerSlideFinish();
}
