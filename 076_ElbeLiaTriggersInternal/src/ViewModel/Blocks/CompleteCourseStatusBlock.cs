/*
 * Drop-down block offering the two completion outcomes of a course, backed by a boolean trigger
 * unit in which true maps to the CompletedPassed entry and false to IncompleteFailed.
 */
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class CompleteCourseStatusBlock : ComboBoxBlock
    {
        private readonly ITriggerUnit<bool> triggerUnit;

        public CompleteCourseStatusBlock(ITrigger trigger, ITriggerUnit<bool> triggerUnit) : base(trigger)
        {
            this.triggerUnit = triggerUnit;
            IsEditable = true;
        }

        /// <summary>
        /// GetOptions is an iterator, so the kept Options re-read the unit each time they are
        /// enumerated and the selected mark follows the current value.
        /// </summary>
        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            yield return new TriggerOption(displayName: Resources.CompletedPassed,
                                           editorGroup: string.Empty,
                                           isSelected: triggerUnit.GetCurrent(Trigger),
                                           selectedAction: CreateUnitChangeAction(triggerUnit, true));

            yield return new TriggerOption(displayName: Resources.IncompleteFailed,
                                           editorGroup: string.Empty,
                                           isSelected: !triggerUnit.GetCurrent(Trigger),
                                           selectedAction: CreateUnitChangeAction(triggerUnit, false));
        }

        /// <summary>
        /// The label comes from the trigger's PositiveCompletionStatus, not from the unit read in
        /// GetOptions.
        /// </summary>
        public override string DisplayText => Trigger.PositiveCompletionStatus ? Resources.CompletedPassed : Resources.IncompleteFailed;

        protected override Color AssignedColor => TriggersListStyles.ValueFontColor;
        protected override Color AssignedSelectedColor => TriggersListStyles.SelectedValueFontColor;

        public override bool IsAssigned => true;

        /// <summary>
        /// Get-only override set once in the constructor, so the block is editable whenever the
        /// trigger allows editing.
        /// </summary>
        public override bool IsEditable { get; }
    }
}
