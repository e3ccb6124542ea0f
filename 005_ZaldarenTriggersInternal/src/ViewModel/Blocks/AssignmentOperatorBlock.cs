/*
 * Offers the operator of a variable assignment as a link-styled combo box. IsEditable and
 * GetOptions both look up the trigger's left-hand variable by VariableGuid. Without that variable,
 * the block is read-only and lists nothing. With it, each Operators value is checked by
 * TriggerObjectHelper against the variable, and each valid one becomes an option that writes that
 * operator through the trigger unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class AssignmentOperatorBlock : ComboBoxBlock
    {
        private readonly ITriggerUnit<Operators> triggerUnit;
        public override string DisplayText { get; }

        protected override bool IsEditable
        {
            get { return Trigger.GetVariable(Trigger.VariableGuid) != null; }
        }

        public override bool IsAssigned
        {
            get { return true; }
        }

        public override FontStyle FontStyle { get { return FontStyle.Link; } }

        public AssignmentOperatorBlock(ITrigger trigger, string displayText, ITriggerUnit<Operators> triggerUnit) : base(trigger)
        {
            this.triggerUnit = triggerUnit;
            DisplayText = displayText;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            var variable = Trigger.GetVariable(Trigger.VariableGuid);
            if (variable == null)
            {
                return Enumerable.Empty<ITriggerOption>();
            }

            // The check takes the variable as input, so which operators appear follows the
            // variable the helper receives.
            return Enum.GetValues(typeof(Operators))
                .Cast<Operators>()
                .Where(value => TriggerObjectHelper.OperatorValidForVariableAssignment(value, variable))
                .Select(value => new TriggerOption(value.GetDisplayName(), string.Empty, IsSelected(value), CreateUnitChangeAction(triggerUnit, value)));
        }

        private bool IsSelected(Operators value)
        {
            return triggerUnit.GetCurrent(Trigger) == value;
        }
    }
}
