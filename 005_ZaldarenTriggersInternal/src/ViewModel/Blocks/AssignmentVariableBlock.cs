/*
 * Lets the user pick a variable as the right-hand side of an assignment. The left-hand variable is
 * the one whose Guid equals the trigger's VariableGuid; without it, the block is read-only and
 * offers nothing. Otherwise, the options are the variables of the same data type, headed by an
 * unassigned entry that stores Guid.Empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class AssignmentVariableBlock : ComboBoxBlock
    {
        private readonly ITriggerUnit<Guid> triggerUnit;
        /// <summary>
        /// Shows the Unassigned resource when the stored Guid matches no variable; IsAssigned
        /// reports that same case as false.
        /// </summary>
        public override string DisplayText { get { return SelectedVariable?.Name ?? Zaldaren.Design.Properties.Resources.Unassigned; } }
        protected override bool IsEditable { get { return GetLeftHandVariable() != null; } }
        public override bool IsAssigned { get { return SelectedVariable != null; } }
        protected override Color AssignedColor { get { return TriggersListStyles.ValueFontColor; } }
        protected override Color AssignedSelectedColor { get { return TriggersListStyles.SelectedValueFontColor; } }

        private IVariable SelectedVariable
        {
            // SingleOrDefault throws if two variables share the stored Guid, so variable Guids
            // must be unique here.
            get { return Trigger.Variables.SingleOrDefault(variable => variable.Guid.Equals(triggerUnit.GetCurrent(Trigger))); }
        }

        public AssignmentVariableBlock(ITrigger trigger, ITriggerUnit<Guid> triggerUnit) : base(trigger)
        {
            this.triggerUnit = triggerUnit;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            var triggerVariable = GetLeftHandVariable();
            if (triggerVariable != null)
            {
                // The same-type filter also keeps the left-hand variable itself in the list.
                return PrependUnassignedOption(triggerUnit, Guid.Empty, Trigger.Variables
                    .Where(variable => variable.VariableDataType == triggerVariable.VariableDataType)
                    .Select(variable => new TriggerOption(variable.Name, string.Empty, IsSelected(variable), CreateUnitChangeAction(triggerUnit, variable.Guid))));
            }
            return Enumerable.Empty<ITriggerOption>();
        }

        private IVariable GetLeftHandVariable()
        {
            return Trigger.Variables.FirstOrDefault(variable => variable.Guid == Trigger.VariableGuid);
        }

        private bool IsSelected(IVariable variable)
        {
            return triggerUnit.GetCurrent(Trigger).Equals(variable.Guid);
        }
    }
}
