/*
 * Picks the variable a trigger watches, held as an IVariable in a trigger unit. Only visible
 * variables are offered, after an unassigned entry that stores null.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Properties;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class SourceVariableBlock : ComboBoxBlock
    {
        private readonly ITriggerUnit<IVariable> triggerUnit;

        public override string DisplayText => IsAssigned ? triggerUnit.GetCurrent( Trigger).Name : Design.Properties.Resources.Unassigned;

        /// <summary>
        /// Assignment is decided by TriggerObjectHelper.IsSourceObjectValid, not by the unit value.
        /// DisplayText relies on it before reading the variable's Name.
        /// </summary>
        public override bool IsAssigned => TriggerObjectHelper.IsSourceObjectValid(Trigger);

        protected override bool IsEditable => true;

        public SourceVariableBlock( ITrigger trigger, ITriggerUnit<IVariable> triggerUnit) : base(trigger)
        {
            this.triggerUnit = triggerUnit;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            return this.PrependUnassignedOption(triggerUnit, (IVariable) null, this.Trigger.Variables.Where(variable => variable.IsVisible).Select(variable => new TriggerOption(variable.Name, string.Empty, IsSelected(variable), this.CreateUnitChangeAction(this.triggerUnit, variable), true)));
        }

        private bool IsSelected(IVariable variable)
        {
            // Matches by Guid, and a null current value is not selected.
            return triggerUnit.GetCurrent(Trigger)?.Guid.Equals(variable.Guid) ?? false;
        }
    }
}
