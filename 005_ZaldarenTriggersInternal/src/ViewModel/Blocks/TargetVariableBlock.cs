/*
 * Lets the user pick the variable a trigger targets from the trigger's visible variables. The unit
 * holds an IVariable or null. Null means unassigned, shows the Unassigned text, and is the value
 * handed to PrependUnassignedOption.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class TargetVariableBlock : ComboBoxBlock
    {
        #region Fields

        private readonly ITriggerUnit<IVariable> triggerUnit;

        #endregion

        public TargetVariableBlock(ITrigger trigger, ITriggerUnit<IVariable> triggerUnit)
            : base(trigger)
        {
            this.triggerUnit = triggerUnit;
        }

        public override string DisplayText => IsAssigned ? triggerUnit.GetCurrent(Trigger).Name : Design.Properties.Resources.Unassigned;

        public override bool IsAssigned => triggerUnit.GetCurrent(Trigger) != null;

        protected override bool IsEditable => true;

        protected override Color AssignedColor => TriggersListStyles.VariableFontColor;
        protected override Color AssignedSelectedColor => TriggersListStyles.SelectedVariableFontColor;

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            // Variables whose IsVisible is false are left out. Selection is matched by Guid, and a
            // null stored variable selects none. Each option stores the variable object itself.
            return PrependUnassignedOption(triggerUnit, null, Trigger.Variables.Where(variable => variable.IsVisible)
                                                                     .Select(variable => new TriggerOption(variable.Name, string.Empty,
                                                                                                           triggerUnit.GetCurrent(Trigger)?.Guid.Equals(variable.Guid) ?? false,
                                                                                                           CreateUnitChangeAction(triggerUnit, variable))));
        }
    }
}
