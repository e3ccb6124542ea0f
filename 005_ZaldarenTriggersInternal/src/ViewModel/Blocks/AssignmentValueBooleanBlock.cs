/*
 * Shows a boolean assignment value as a combo box of localised true and false. The display text is
 * read straight from the trigger's BoolValue. The two options take their selected state from the
 * trigger unit, so exactly one is marked, and choosing one writes that constant through the unit.
 */
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class AssignmentValueBooleanBlock : ComboBoxBlock
    {
        private readonly ITriggerUnit<bool> triggerUnit;
        public override string DisplayText { get { return BooleanInfo.ToLocalizedString(Trigger.BoolValue); } }
        protected override bool IsEditable { get { return true; } }
        public override bool IsAssigned { get { return true; } }
        protected override Color AssignedColor { get { return TriggersListStyles.ValueFontColor; } }
        protected override Color AssignedSelectedColor { get { return TriggersListStyles.SelectedValueFontColor; } }

        public AssignmentValueBooleanBlock(ITrigger trigger, ITriggerUnit<bool> triggerUnit) : base(trigger)
        {
            this.triggerUnit = triggerUnit;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            // A new list is built on every call, so the marks reflect the unit's value at that
            // moment.
            return new List<ITriggerOption>
            {
                new TriggerOption(BooleanInfo.ToLocalizedString(true), string.Empty, triggerUnit.GetCurrent(Trigger), CreateUnitChangeAction(triggerUnit, true)),
                new TriggerOption(BooleanInfo.ToLocalizedString(false), string.Empty, !triggerUnit.GetCurrent(Trigger), CreateUnitChangeAction(triggerUnit, false))
            };
        }
    }
}
