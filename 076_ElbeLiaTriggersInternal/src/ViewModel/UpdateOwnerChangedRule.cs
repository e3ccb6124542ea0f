/*
 * A cleanup rule that resets a trigger's source object according to its event. State-change,
 * clicks-outside and variable-change events get a fixed source, and other triggers fall back to
 * the slide when their source is not valid.
 */
using Action = Zaldaren.Design.Triggers.Action;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class UpdateOwnerChangedRule : ITriggerChangedRule
{
    public RuleGroup Group => RuleGroup.StateCleanup;

    public void Apply(ITrigger trigger)
    {
        const string clicksOutside = "OnClicksOutSide";
        
        if (trigger.OnStringEvent == "OnStateChange")
        {
            // For a state change, only the changeShapeState action uses the shape-state guid; any
            // other action uses the slide's guid.
            trigger.SourceObjectGuid = trigger.Action == Action.changeShapeState ? trigger.SetShapeStateGuid : trigger.Slide.Guid;
            return;
        } 
            
        if (trigger.OnStringEvent is clicksOutside or "OnVariableValueChange")
        {
            trigger.SourceObjectGuid = trigger.Slide.Guid;
            return;
        }
            
        // A trigger owned by the slide itself keeps its source untouched, even when that source is
        // not valid.
        if (trigger.WrapperOwner.Guid.Equals(trigger.Slide.Guid))
        {
            return;
        }

        if (!trigger.IsSourceObjectValid())
        {
            trigger.SourceObjectGuid = trigger.Slide.Guid;
        }
    }
}
