/*
 * Exposes one bool option whose meaning depends on the trigger: navigation for lightbox images, a
 * flag for two named custom quiz actions, and restore-on-leave for hover events. Getter returns at
 * the first case that matches, while Setter checks every case independently.
 */
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class TriggerOptionUnitFactory : TriggerUnitFactory<bool>
    {
        protected override Grouping Grouping => Grouping.SourceObjectEvent;

        public TriggerOptionUnitFactory(ITriggerUnitRulesService triggerUnitRulesService) : base(triggerUnitRulesService)
        {
        }

        protected override bool Getter(ITrigger trigger)
        {
            // Checked first, so a lightbox trigger reports its navigation flag even when its event
            // is a hover.
            if (trigger.Action == Action.ShowLightboxImage)
            {
                return trigger.LightBoxShowNavigation;
            }

            if (trigger.Action == Action.CustomAction)
            {
                if (trigger.CustomActionName == "PrintQuizResultsSL")
                {
                    return trigger.CustomActionBoolData;
                }
                if (trigger.CustomActionName == "ReviewQuizSL")
                {
                    return trigger.ShowCorrectIncorrectInReview;
                }
            }

            // Reached by other actions, including custom actions with other names; false unless
            // the event is OnMouseHover.
            return trigger.OnStringEvent == "OnMouseHover" && trigger.RestoreOnMouseLeave;
        }

        /// <summary>
        /// No early return here, so a lightbox or custom-action trigger whose event is OnMouseHover
        /// also gets RestoreOnMouseLeave set to the same value.
        /// </summary>
        protected override void Setter(bool value, ITrigger trigger)
        {
            if (trigger.Action == Action.ShowLightboxImage)
            {
                trigger.LightBoxShowNavigation = value;
            }

            if (trigger.Action == Action.CustomAction)
            {
                if (trigger.CustomActionName == "PrintQuizResultsSL")
                {
                    trigger.CustomActionBoolData = value;
                }
                if (trigger.CustomActionName == "ReviewQuizSL")
                {
                    trigger.ShowCorrectIncorrectInReview = value;
                }
            }

            if (trigger.OnStringEvent == "OnMouseHover")
            {
                trigger.RestoreOnMouseLeave = value;
            }
        }
    }
}
