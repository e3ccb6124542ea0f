/*
 * Button handler for the first-slide event and action group, whose action is supplied by the
 * caller.
 */
using Zaldaren.Bridgewater.Player.Actions;

namespace Zaldaren.Design.Publish.Player;

public sealed class FirstButtonHandler : ButtonHandler
{
    public const string EventName = "first_slide_triggered";
    
    public const string ActionGroupName = "ActGrpOnFirstButtonClick";

    private readonly bwAction action;    

    protected override string PlayerEventName => EventName;

    protected override string PlayerActionGroupName => ActionGroupName;

    /// <summary>
    /// Returns the instance given to the constructor on every read, whereas FinishButtonHandler
    /// creates a new one per access.
    /// </summary>
    protected override bwAction Action => action;
    
    public FirstButtonHandler(bwAction action)
    {
        this.action = action;
    }
}
