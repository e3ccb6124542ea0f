/*
 * Source block for pointer events that picks either a shape or, when includePlayerButtons is set,
 * one of the player's buttons, storing a Guid in the trigger unit. Button entries come first, each
 * gated on the slide's NavigationConfiguration. Every event source shape follows, grouped by its
 * slide, and an Unassigned entry (Guid.Empty) goes ahead of all of them. Hyperlink triggers skip
 * all of this: the block shows the hyperlink text and cannot be edited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class SourceMouseEventBlock : SourceObjectBlockBase
    {
        private readonly ITriggerUnit<Guid> triggerUnit;
        private readonly bool includePlayerButtons;

        protected override bool IsEditable => !this.Trigger.IsHyperlinkTrigger;

        public override string DisplayText => this.Trigger.IsHyperlinkTrigger ? this.Trigger.HyperlinkTriggerText : base.DisplayText;

        public SourceMouseEventBlock(
            ITrigger trigger,
            ITriggerObject sourceObjectComponent,
            Grouping grouping,
            ITriggerUnit<Guid> triggerUnit,
            bool includePlayerButtons,
            string displayText = null)
            : base(trigger, sourceObjectComponent, grouping, displayText)
        {
            this.triggerUnit = triggerUnit;
            this.includePlayerButtons = includePlayerButtons;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            IEnumerable<ITriggerOption> commands = Enumerable.Empty<ITriggerOption>();

            if (this.includePlayerButtons)
            {
                // With no NavigationConfiguration the ?. chain is null, and null == true is false,
                // so such slides get no button entries. A button or a gesture is each enough to
                // add Previous.
                if (this.Trigger.Slide.NavigationConfiguration?.HasPreviousButton == true || this.Trigger.Slide.NavigationConfiguration?.HasPreviousGesture == true)
                {
                    commands = commands.Append(new TriggerOption(
                        text: this.Trigger.PreviousTriggerDescription,
                        groupName: string.Empty,
                        isSelected: this.IsSelected(TriggerCollection.PrevButtonTriggerGuid),
                        onSelect: this.CreateUnitChangeAction(triggerUnit, TriggerCollection.PrevButtonTriggerGuid)));
                }

                // For example, a slide with a next gesture but no next button still gets the Next
                // entry.
                if (this.Trigger.Slide.NavigationConfiguration?.HasNextButton == true || this.Trigger.Slide.NavigationConfiguration?.HasNextGesture == true)
                {
                    commands = commands.Append(new TriggerOption(
                        text: this.Trigger.NextTriggerDescription,
                        groupName: string.Empty,
                        isSelected: this.IsSelected(TriggerCollection.nextbuttonTriggerGuid),
                        onSelect: this.CreateUnitChangeAction(triggerUnit, TriggerCollection.nextbuttonTriggerGuid)));
                }

                // Submit is offered only for a submit button; no gesture is checked.
                if (this.Trigger.Slide.NavigationConfiguration?.HasSubmitButton == true)
                {
                    commands = commands.Append(new TriggerOption(
                        text: Resources.SubmitButton,
                        groupName: string.Empty,
                        isSelected: this.IsSelected(TriggerCollection.submitbuttonTriggerGuid),
                        onSelect: this.CreateUnitChangeAction(triggerUnit, TriggerCollection.submitbuttonTriggerGuid)));
                }
            }

            // The final order is Unassigned, then Previous, Next and Submit where present, then
            // the shapes.
            return this.PrependUnassignedOption(this.triggerUnit, Guid.Empty, commands.Concat(this.Trigger.EventSourceShapes.Select(
                shape =>
                {
                    return new HighlightShapeTriggerOption(
                        text: shape.DisplayName,
                        groupName: string.Format(Resources.ObjectsOnX, shape.Slide.DisplayName),
                        isSelected: this.IsSelected(shape.Guid),
                        onSelect: this.CreateUnitChangeAction(triggerUnit, shape.Guid),
                        shapeGuid: shape.Guid);
                })));
        }

        /// <summary>
        /// Button ids and shape ids share one unit, so one Guid comparison serves both kinds of
        /// option.
        /// </summary>
        private bool IsSelected(Guid guid) => this.triggerUnit.GetCurrent(Trigger).Equals(guid);
    }
}
