/*
 * State-cleanup rule that clears a navigation trigger's source object when its slide cannot fire
 * it. Non-navigation triggers are left untouched. A slide that is not a design-layer ISlide, or
 * one lacking the matching button or gesture, resets SourceObjectGuid to Guid.Empty.
 */
using Zaldaren.Design;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class NavigationChangedRule : ITriggerChangedRule
{
    #region Implementation of ITriggerChangedRule

    public RuleGroup Group => RuleGroup.StateCleanup;

    public void Apply(ITrigger trigger)
    {
        if (!trigger.IsNavigationTrigger) return;

        var slide = trigger.Slide.LegacySlide as Zaldaren.Design.ISlide;

        if (slide is null)
        {
            trigger.SourceObjectGuid = System.Guid.Empty;
            return;
        }

        // Arms are tested in order. A next trigger fails only when the slide has neither a next
        // button nor a next gesture, while submit checks the button alone.
        var doesTriggerApply = trigger switch
        {
            _ when trigger.IsNextTrigger && !(slide.HasNextButton || slide.HasNextGesture) => false,
            _ when trigger.IsPreviousTrigger && !(slide.HasPreviousButton || slide.HasPreviousGesture) => false,
            _ when trigger.IsSubmitTrigger && !slide.HasSubmitButton => false,

            _ => true
        };

        if (!doesTriggerApply)
        {
            trigger.SourceObjectGuid = System.Guid.Empty;
        }
    }

    #endregion Implementation of ITriggerChangedRule
}
