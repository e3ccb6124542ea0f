using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Navigation;

namespace Zaldaren.Design.Publish.Player;

/// <summary>
/// Binds the "prev_pressed" player event through the action group to a trigger-previous-slide
/// action.
/// </summary>
public sealed class PreviousButtonHandler : ButtonHandler
{
    #region Function and Action names

    /// <summary>
    /// The event name for the previous button
    /// </summary>
    public const string EventName = "prev_pressed";

    /// <summary>
    /// The action groups name to toggle the previous button click
    /// </summary>
    public const string ActionGroupName = "ActGrpOnPrevButtonClick";
    #endregion

    /// <summary>
    /// Constructor.
    /// </summary>
    public PreviousButtonHandler()
    {
    }

    protected override string PlayerEventName
    {
        get { return EventName; }
    }

    protected override string PlayerActionGroupName
    {
        get { return ActionGroupName; }
    }

    protected override bwAction Action
    {
        // A new action instance is built on each get, so callers never share one.
        get { return new bwActTriggerPrevSlide(); }
    }
}
