using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;

namespace Zaldaren.Design.Publish.Player;

/// <summary>
/// Binds "submit_pressed" to its action group, which submits the slide's question. Each read of
/// Action creates a new action.
/// </summary>
public sealed class SubmitButtonHandler : ButtonHandler
{
    public const string EventName = "submit_pressed";

    public const string ActionGroupName = "ActGrpOnSubmitButtonClick";

    protected override string PlayerEventName => EventName;

    protected override string PlayerActionGroupName => ActionGroupName;

    protected override bwAction Action => new bwActTriggerSubmitSlide();
}
