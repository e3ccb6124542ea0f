using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class EventBlock : ComboBoxBlock
    {
        private readonly ITriggerUnit<string> triggerUnit;

        public EventBlock(ITrigger trigger, string displayText, ITriggerUnit<string> triggerUnit) : base(trigger)
        {
            this.triggerUnit = triggerUnit;
            DisplayText = displayText;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            // Built-in events are followed by those the owning shape defines, then filtered for
            // this trigger, in that order.
            return TriggerEvents.Events.Concat(GetOwnersCustomEvents()).Where(IsValidEvent).Select(triggerEvent =>
            {
                return new TriggerOption(displayName: GetDisplayName(triggerEvent),
                                         editorGroup: triggerEvent.Group.GetDescription(),
                                         isSelected: IsSelected(triggerEvent),
                                         selectedAction: CreateUnitChangeAction(triggerUnit, triggerEvent.Id));
            });
        }

        private IEnumerable<TriggerEvent> GetOwnersCustomEvents()
        {
            // Only an owner that is a shape contributes custom events; any other owner adds none.
            return (Trigger.WrapperOwner as IShape)?.GetCustomEvents() ?? new List<TriggerEvent>();
        }

        private bool IsSelected(TriggerEvent value)
        {
            return triggerUnit.GetCurrent(Trigger)?.Equals(value.Id) ?? false;
        }

        private bool IsValidEvent(TriggerEvent triggerEvent)
        {
            // Hyperlink triggers are limited to the four pointer events.
            if (Trigger.IsHyperlinkTrigger)
            {
                return triggerEvent.Id == "OnClick"
                       || triggerEvent.Id == "OnRightClick"
                       || triggerEvent.Id == "OnDoubleClick"
                       || triggerEvent.Id == "OnMouseHover";
            }

            // Every other trigger hides these two events from the list.
            return triggerEvent.Id != "OnNextButtonClick" &&
                   triggerEvent.Id != "OnClickFailure";
        }

        private string GetDisplayName(TriggerEvent value)
        {
            var displayName = value.ComboName;

            // Only the click event is renamed, and only for next or previous triggers on slides
            // with the matching gesture: "clicks or swipes" when a button also exists, otherwise
            // the gesture-only name.
            if (value.Id == "OnClick")
            {
                if (Trigger.IsNextTrigger && Trigger.Slide.NavigationConfiguration.HasNextGesture)
                {
                    displayName = Trigger.Slide.NavigationConfiguration.HasNextButton switch
                    {
                        true => Zaldaren.Design.Properties.Resources.UserClicksOrSwipes,
                        _ => Zaldaren.Design.Properties.Resources.OnGestureComboName
                    };
                }
                else if (Trigger.IsPreviousTrigger && Trigger.Slide.NavigationConfiguration.HasPreviousGesture)
                {
                    displayName = Trigger.Slide.NavigationConfiguration.HasPreviousButton switch
                    {
                        true => Zaldaren.Design.Properties.Resources.UserClicksOrSwipes,
                        _ => Zaldaren.Design.Properties.Resources.OnGestureComboName
                    };
                }
            }

            return displayName;
        }

        public override string DisplayText { get; }

        public override bool IsAssigned => true;

        public override Color Color => IsAssigned ? AssignedColor : TriggersListStyles.UnassignedColor;

        /// <summary>
        /// Event choice is locked on 360-degree media backing slides, which also switches the event
        /// colour to the plain item colour.
        /// </summary>
        public override bool IsEditable => Trigger.Slide.LegacySlide is not ThreeSixtyDegreeMediaBackingSlide;

        protected override Color AssignedColor => IsEditable ? TriggersListStyles.EventFontColor : TriggersListStyles.ItemFontColor;

        protected override Color AssignedSelectedColor => TriggersListStyles.SelectedEventFontColor;
    }
}
