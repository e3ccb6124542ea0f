/*
 * Combo-box block for choosing a trigger's event. GetOptions filters the global event list by the
 * kind of trigger, names each entry, marks the current one, and attaches an action that writes the
 * event id through the trigger unit. Next and previous navigation triggers get swipe or gesture
 * wording. The block always counts as assigned and editable and uses the event text colours.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    using Resources = Zaldaren.Design.Properties.Resources;

    internal sealed class EventBlock : ComboBoxBlock
    {
        private readonly ITriggerUnit<string> triggerUnit;
        /// <summary>
        /// Set once at construction and not recomputed when the event changes.
        /// </summary>
        public override string DisplayText { get; }

        protected override bool IsEditable => true;

        public override bool IsAssigned => true;

        protected override Color AssignedColor => TriggersListStyles.EventFontColor;
        protected override Color AssignedSelectedColor => TriggersListStyles.SelectedEventFontColor;

        public EventBlock(ITrigger trigger, string displayText, ITriggerUnit<string> triggerUnit) : base(trigger)
        {
            this.triggerUnit = triggerUnit;
            DisplayText = displayText;
        }

        #region Overrides

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            // Each option's group text is the description of the event's group.
            return TriggerEvents.Events
                                .Where(IsValidEvent)
                                .Select(triggerEvent =>
                                        {
                                            string name = GetDisplayName(triggerEvent);
                                            return (ITriggerOption) new TriggerOption(name,
                                                                                      TriggerEventsGroupsInfo.GetDescription(triggerEvent.Group),
                                                                                      IsSelected(triggerEvent),
                                                                                      CreateUnitChangeAction(triggerUnit, triggerEvent.Id),
                                                                                      true);
                                        });
        }

        #endregion

        private bool IsSelected(TriggerEvent value)
        {
            // A null current value counts as not selected instead of throwing.
            return triggerUnit.GetCurrent(Trigger)?.Equals(value.Id) ?? false;
        }

        private bool IsValidEvent(TriggerEvent triggerEvent)
        {
            // Hyperlink triggers may use only the three click events. Every other trigger may use
            // all events except the two excluded ids.
            if (Trigger.IsHyperlinkTrigger)
            {
                return triggerEvent.Id == "OnClick" ||
                       triggerEvent.Id == "OnRightClick" ||
                       triggerEvent.Id == "OnDoubleClick";
            }

            return triggerEvent.Id != "OnNextButtonClick" &&
                   triggerEvent.Id != "OnClickFailure";
        }

        private string GetDisplayName(TriggerEvent value)
        {
            var displayName = value.ComboName;
            // Only OnClick is renamed, and only for next or previous triggers whose slide
            // navigation has the matching gesture. Example: a next trigger with both a next
            // gesture and a next button shows UserClicksOrSwipes; with the gesture but no button
            // it shows OnGestureComboName. Next is checked first, so a trigger that is both next
            // and previous uses the next settings.
            if (value.Id == "OnClick")
            {
                if (Trigger.IsNextTrigger && Trigger.Slide.NavigationConfiguration.HasNextGesture)
                {
                    displayName = Trigger.Slide.NavigationConfiguration.HasNextButton ? Resources.UserClicksOrSwipes : Resources.OnGestureComboName;
                }
                else if (Trigger.IsPreviousTrigger && Trigger.Slide.NavigationConfiguration.HasPreviousGesture)
                {
                    displayName = Trigger.Slide.NavigationConfiguration.HasPreviousButton ? Resources.UserClicksOrSwipes : Resources.OnGestureComboName;
                }
            }
            return displayName;
        }
    }
}
