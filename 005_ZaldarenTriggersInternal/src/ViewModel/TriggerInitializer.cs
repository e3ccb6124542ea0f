/*
 * Fills in a new trigger's defaults from the first selected shape on the current slide. The
 * shape's default event is used if the shape asks for one; failing that, a slider or dial event
 * the shape supports is used, with the shape as source. Otherwise the trigger gets no source
 * object and a jump-to-next-slide action.
 */
using System;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class TriggerInitializer : ITriggerInitializer
    {
        private readonly ICurrentTriggerProvider currentTriggerProvider;

        public TriggerInitializer(ICurrentTriggerProvider currentTriggerProvider)
        {
            this.currentTriggerProvider = currentTriggerProvider;
        }

        public void Initialize(ITrigger trigger, WizardState wizardState)
        {
            // A provider that is not a slide leaves sourceObject null, which leads to the final
            // branch.
            var slide = currentTriggerProvider.LegacyProvider as SlideBase;

            var sourceObject = slide?.SelectedShapes.FirstOrDefault();

            if (sourceObject != null && sourceObject.UseDefaultTriggerEvent)
            {
                wizardState.HasEvent = true;

                trigger.OnStringEvent = sourceObject.DefaultTriggerEvent;

                trigger.SourceObjectGuid = sourceObject.Guid;
            }
            else if (sourceObject != null &&
                     sourceObject.SupportsEvent("OnSliderMoves"))
            {
                wizardState.HasEvent = true;
                trigger.OnStringEvent = "OnSliderMoves";
                trigger.SourceObjectGuid = sourceObject.Guid;
            }
            else if (sourceObject != null &&
                     sourceObject.SupportsEvent("OnDialTurns"))
            {
                wizardState.HasEvent = true;
                trigger.OnStringEvent = "OnDialTurns";
                trigger.SourceObjectGuid = sourceObject.Guid;
            }
            else
            {
                // The fallback clears the source and the jump target and leaves HasEvent unset.
                trigger.SourceObjectGuid = Guid.Empty;
                trigger.JumpToSlideGuid = Guid.Empty;
                trigger.ActionSubType = ActionSubType.JumpToNextSlide;
            }
        }
    }
}
