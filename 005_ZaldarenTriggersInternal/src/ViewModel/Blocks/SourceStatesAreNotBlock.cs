/*
 * Offers the Is / Is Not choice for a state-change trigger, stored as a TriggerWizardAreNot in a
 * trigger unit. StateChangeTriggerHelper may report the trigger's logic as flipped. In that case
 * the stored value is the flip of the shown one: both the change action and the selection check
 * pass the shown value through FlipValue, so what is displayed stays consistent.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers.UI;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class SourceStatesAreNotBlock : ComboBoxBlock
    {
        private readonly ITriggerUnit<TriggerWizardAreNot> triggerUnit;

        public override string DisplayText { get; }

        public override bool IsAssigned => true;

        protected override bool IsEditable => true;

        public SourceStatesAreNotBlock(ITrigger trigger, string displayText, ITriggerUnit<TriggerWizardAreNot> triggerUnit) : base(trigger)
        {
            this.triggerUnit = triggerUnit;
            DisplayText = displayText;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            return EnumHelper.GetValues<TriggerWizardAreNot>().Select(CreateTriggerOption).Cast<ITriggerOption>().ToList();
        }

        private TriggerOption CreateTriggerOption(TriggerWizardAreNot areNot)
        {
            // Only Is gets the Is label, and every other value is labelled Is Not. For example,
            // with flipped logic, picking the option shown as Is writes FlipValue(Is).
            return new TriggerOption(areNot == TriggerWizardAreNot.Is ? Design.Properties.Resources.CapitalIs : Design.Properties.Resources.CapitalIsNot, string.Empty, this.IsSelected(areNot), this.CreateUnitChangeAction(this.triggerUnit, StateChangeTriggerHelper.IsNotLogicFlipped(this.Trigger) ? StateChangeTriggerHelper.FlipValue(areNot) : areNot), true);
        }

        private bool IsSelected(TriggerWizardAreNot areNot)
        {
            // Mirrors the flip in CreateTriggerOption, so the option that wrote a value is the one
            // shown as selected.
            return triggerUnit.GetCurrent(Trigger) == (StateChangeTriggerHelper.IsNotLogicFlipped(Trigger) ? StateChangeTriggerHelper.FlipValue(areNot) : areNot);
        }
    }
}
