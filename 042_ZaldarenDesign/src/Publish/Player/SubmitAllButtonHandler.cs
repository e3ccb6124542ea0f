using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;

namespace Zaldaren.Design.Publish.Player;

/// <summary>
/// Binds "submitall_pressed" to its action group, which submits all the slide's interactions. Each
/// read of Action creates a new action.
/// </summary>
public sealed class SubmitAllButtonHandler : ButtonHandler
{
    public const string EventName = "submitall_pressed";

    public const string ActionGroupName = "ActGrpOnSubmitAllButtonClick";

    protected override string PlayerEventName => EventName;

    protected override string PlayerActionGroupName => ActionGroupName;

    protected override bwAction Action => new bwActTriggerSubmitAllSlide();
}
