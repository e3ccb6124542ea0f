/*
 * A combo-box block that lets the user choose how a trigger's variable is assigned. It lists Value
 * and Variable, and adds Random only when the trigger's variable is a Number. Each option is
 * marked selected when it matches the value the trigger unit currently reports, and choosing it
 * runs the unit's set action for that type.
 */
using System.Collections.Generic;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using Zaldaren.Design.Triggers;
using Zaldaren.Wpf;
using Enums = Zaldaren.Enums;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal class AssignmentTypeBlock : ComboBoxBlock
    {
        private readonly ITriggerUnit<AssignmentType> triggerUnit;
        public override string DisplayText { get; }
        /// <summary>
        /// Reports assigned unconditionally, because an assignment type is always in effect.
        /// </summary>
        public override bool IsAssigned => true;
        public AssignmentTypeBlock(ITrigger trigger, string displayText, ITriggerUnit<AssignmentType> triggerUnit) : base(trigger)
        {
            this.triggerUnit = triggerUnit;
            DisplayText = displayText;
        }

        /// <summary>
        /// An iterator, so GetCurrent and the variable lookup run only when the options are
        /// enumerated, and again on each enumeration.
        /// </summary>
        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            yield return new TriggerOption(Zaldaren.Design.Properties.Resources.Value, string.Empty,
                triggerUnit.GetCurrent(Trigger) == AssignmentType.Value, 
                CreateSetAction(AssignmentType.Value), true);
            yield return new TriggerOption(Zaldaren.Design.Properties.Resources.Variable, string.Empty,
                triggerUnit.GetCurrent(Trigger) == AssignmentType.Variable,
                CreateSetAction(AssignmentType.Variable), true);
            if (ShowRandomNumberOption())
            {
                yield return new TriggerOption(Zaldaren.Design.Properties.Resources.Random, string.Empty,
                    triggerUnit.GetCurrent(Trigger) == AssignmentType.Random,
                    CreateSetAction(AssignmentType.Random), true);
            }
        }

        private System.Action CreateSetAction(AssignmentType assignmentType)
        {
            return triggerUnit.CreateSetAction(Trigger, assignmentType);
        }

        private bool ShowRandomNumberOption()
        {
            // Resolves the trigger's variable by its Guid and casts it to IVariable, which throws
            // if the returned object is not an IVariable.
            return ((IVariable)Trigger.GetVariable(Trigger.VariableGuid)).VariableDataType == Enums.VariableDataType.Number;
        }        
    }
}
