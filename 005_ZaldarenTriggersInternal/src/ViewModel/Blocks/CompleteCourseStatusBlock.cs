/*
 * Shows whether a course-completion trigger reports a positive or negative outcome, as a choice
 * between the CompletedPassed and IncompleteFailed texts. The CompleteCourseTriggerWrite feature
 * decides whether the block is editable, and it also switches the colours between the value and
 * item styles. The display text reads PositiveCompletionStatus from the trigger, while the two
 * options take their marks from the trigger unit.
 */
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Configuration;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    // ReSharper disable once ClassNeverInstantiated.Global - Instantiated by trigger model!
    internal sealed class CompleteCourseStatusBlock : ComboBoxBlock
    {
        private readonly ITriggerUnit<bool> triggerUnit;
        public override string DisplayText
        {
            get { return Trigger.PositiveCompletionStatus ? Zaldaren.Design.Properties.Resources.CompletedPassed : Zaldaren.Design.Properties.Resources.IncompleteFailed; }
        }

        protected override Color AssignedColor
        {
            get { return FeatureExtensions.IsAvailable(Features.CompleteCourseTriggerWrite) ? TriggersListStyles.ValueFontColor : TriggersListStyles.ItemFontColor; }
        }

        protected override Color AssignedSelectedColor
        {
            get { return FeatureExtensions.IsAvailable(Features.CompleteCourseTriggerWrite) ? TriggersListStyles.SelectedValueFontColor : TriggersListStyles.SelectedItemFontColor; }
        }

        public override bool IsAssigned { get { return true; } }

        /// <summary>
        /// This replaces the base any-options check, so the block can be read-only even though two
        /// options are always yielded.
        /// </summary>
        protected override bool IsEditable { get { return Features.CompleteCourseTriggerWrite.IsAvailable(); } }

        public CompleteCourseStatusBlock(ITrigger trigger, ITriggerUnit<bool> triggerUnit) : base(trigger)
        {
            this.triggerUnit = triggerUnit;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            yield return new TriggerOption(Zaldaren.Design.Properties.Resources.CompletedPassed, string.Empty, triggerUnit.GetCurrent(Trigger), CreateUnitChangeAction(triggerUnit, true));
            yield return new TriggerOption(Zaldaren.Design.Properties.Resources.IncompleteFailed, string.Empty, !triggerUnit.GetCurrent(Trigger), CreateUnitChangeAction(triggerUnit, false));
        }
    }
}
