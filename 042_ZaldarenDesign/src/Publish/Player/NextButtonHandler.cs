/*
 * Configures ButtonHandler for the player's Next button. It binds the event "next_pressed" and the
 * group ActGrpOnNextButtonClick to an action that triggers the next slide.
 */
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Navigation;

namespace Zaldaren.Design.Publish.Player;

public sealed class NextButtonHandler : ButtonHandler
{
    public const string EventName = "next_pressed";
    public const string ActionGroupName = "ActGrpOnNextButtonClick";

    protected override string PlayerEventName => EventName;

    protected override string PlayerActionGroupName => ActionGroupName;

    /// <summary>
    /// Each read creates a new action instance.
    /// </summary>
    protected override bwAction Action => new bwActTriggerNextSlide();
}
