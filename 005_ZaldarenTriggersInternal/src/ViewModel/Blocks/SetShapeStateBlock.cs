/*
 * Target-shape block that adds the player's Next and Previous buttons to the inherited list of
 * shapes. The trigger unit stores either a shape Guid or one of the two button ids from
 * TriggerCollection. DisplayText and IsAssigned check the button ids first and otherwise defer to
 * the base class. Selection, the Unassigned entry (Guid.Empty) and the action that stores a chosen
 * shape all use the same unit, through the overrides the base class calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;
using Action = System.Action;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class SetShapeStateBlock : TargetShapeBlockBase
    {
        private readonly ITriggerUnit<Guid> triggerUnit;

        public override string DisplayText
        {
            get
            {
                // Button ids match no shape, so the base text could not label them; they are
                // mapped to the button labels here.
                if (triggerUnit.GetCurrent(this.Trigger).Equals(TriggerCollection.nextbuttonTriggerGuid))
                {
                    return Resources.NextButton;
                }
                else if (triggerUnit.GetCurrent(this.Trigger).Equals(TriggerCollection.PrevButtonTriggerGuid))
                {
                    return Resources.PreviousButton;
                }

                else
                {
                    return base.DisplayText;
                }
            }
        }

        public override bool IsAssigned
        {
            get
            {
                // A button id counts as assigned even though no shape has that id.
                if (triggerUnit.GetCurrent(this.Trigger).Equals(TriggerCollection.nextbuttonTriggerGuid))
                {
                    return true;
                }
                else if (triggerUnit.GetCurrent(this.Trigger).Equals(TriggerCollection.PrevButtonTriggerGuid))
                {
                    return true;
                }
                else
                {
                    return base.IsAssigned;
                }
            }
        }

        /// <summary>
        /// Always editable, because the two button entries are offered even when there are no
        /// shapes.
        /// </summary>
        protected override bool IsEditable => true;

        protected override Guid SelectedGuid => this.Trigger.SetShapeStateGuid;

        public SetShapeStateBlock(ITrigger trigger, ITriggerObject targetObjectComponent, Grouping grouping, ITriggerUnit<Guid> triggerUnit)
            : base(trigger, targetObjectComponent, grouping)
        {
            this.triggerUnit = triggerUnit;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            // The buttons go after the base list, Next before Previous, under the player-buttons
            // group.
            return base.GetOptions().Concat(new TriggerOption[]
            {
                new(text: Resources.NextButton, groupName: Resources.ButtonsOnThePlayerGroup, isSelected: this.triggerUnit.GetCurrent(this.Trigger).Equals(TriggerCollection.nextbuttonTriggerGuid), onSelect: this.CreateUnitChangeAction(this.triggerUnit, TriggerCollection.nextbuttonTriggerGuid)),
                new(text: Resources.PreviousButton, groupName: Resources.ButtonsOnThePlayerGroup, isSelected: this.triggerUnit.GetCurrent(this.Trigger).Equals(TriggerCollection.PrevButtonTriggerGuid), onSelect: this.CreateUnitChangeAction(this.triggerUnit, TriggerCollection.PrevButtonTriggerGuid))
            });
        }

        /// <summary>
        /// Called by the base class for a chosen shape; it stores the shape's Guid in the unit.
        /// </summary>
        protected override Action CreateSetAction(IShape shape) => this.CreateUnitChangeAction(this.triggerUnit, shape.Guid);

        /// <summary>
        /// Guid.Empty is the value written when Unassigned is chosen.
        /// </summary>
        protected override IEnumerable<ITriggerOption> PrependUnassignedOption(IEnumerable<ITriggerOption> options) => this.PrependUnassignedOption(this.triggerUnit, Guid.Empty, options);

        protected override bool IsSelected(IShape shape) => this.triggerUnit.GetCurrent(this.Trigger) == shape.Guid;
    }
}
