/*
 * Combo-box block for the right-hand side of a condition, where the condition's data type decides
 * both the label and the choices. Shape conditions list the state names of the condition's shape,
 * Variable conditions list the other variables with the same data type as the left variable, and
 * Boolean conditions offer true and false. Each choice writes one field of the condition inside
 * CreateTriggerChangeAction with the condition's HistoryData, and DisplayText reads that same
 * field back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class RightOperandComboBlock : ComboBoxBlock
    {
        private readonly IConditionItem condition;

        public override string DisplayText
        {
            get
            {
                // Any data type other than the three handled here throws, so a new condition type
                // needs a case here as well as a branch in GetOptions.
                switch (this.condition.TriggerConditionDataType)
                {
                    case TriggerConditionDataType.Shape:
                        return this.condition.ShapeStateLocalName ?? Resources.Unassigned;
                    case TriggerConditionDataType.Boolean:
                        // BoolValue holds the saved string form, so it is compared with the saved
                        // form of True; any other stored text, null included, is shown with the
                        // false label.
                        string displayText = BooleanInfo.ToLocalizedString(this.condition.BoolValue == BooleanInfo.GetSaveAsString(Boolean.True)) ?? Resources.Unassigned;
                        return displayText;
                    case TriggerConditionDataType.Variable:
                        // Variable2Guid is resolved against the trigger's variables; an id with no
                        // matching variable shows Unassigned.
                        IVariable variable = Trigger.Variables.SingleOrDefault(variable => variable.Guid.Equals(this.condition.Variable2Guid));
                        return variable?.Name ?? Resources.Unassigned;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public override bool IsAssigned => !this.DisplayText.Equals(Resources.Unassigned);

        protected override Color AssignedColor => TriggersListStyles.ValueFontColor;
        protected override Color AssignedSelectedColor => TriggersListStyles.SelectedValueFontColor;

        public RightOperandComboBlock(ITrigger trigger, IConditionItem condition)
            : base(trigger)
        {
            this.condition = condition;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            if (this.condition.TriggerConditionDataType == TriggerConditionDataType.Shape)
            {
                IShape shape = Trigger.FindShape(this.condition.ShapeGuid);
                const bool isEnabled = true;
                // A missing shape gives an empty list rather than null. Each state keeps its
                // Category as the group, and the shown text is the local name built from the
                // stored name.
                return shape?.GetAllStateNames().Select(stateName => new TriggerOption(
                    text: new ShapeStateName(stateName.Name).LocalName,
                    groupName: stateName.Category,
                    isSelected: this.IsSelected(stateName),
                    onSelect: this.CreateTriggerChangeAction(condition.HistoryData, () =>
                    {
                        // The state is stored by Name, and IsSelected compares names in the same
                        // way.
                        this.condition.ShapeStateName = stateName.Name;
                    }),
                    isEnabled: isEnabled)) ?? Enumerable.Empty<ITriggerOption>();
            }
            if (condition.TriggerConditionDataType == TriggerConditionDataType.Variable)
            {
                // The left operand is found by VariableGuid; without it nothing is offered, and
                // control falls to the empty result at the end.
                var leftVariable = this.Trigger.Variables.FirstOrDefault(variable => variable.Guid == condition.VariableGuid);
                if (leftVariable != null)
                {
                    const bool isEnabled = true;
                    // Only variables of the left variable's data type are offered, minus the left
                    // variable itself: with numeric A and B and text C, and A on the left, only B
                    // appears.
                    return this.Trigger.Variables.Where(variable => variable.VariableDataType == leftVariable.VariableDataType && variable.Guid != leftVariable.Guid)
                        .Select(variable => new TriggerOption(
                            text: variable.Name,
                            groupName: string.Empty,
                            isSelected: this.IsSelected(variable),
                            onSelect: this.CreateTriggerChangeAction(condition.HistoryData, () =>
                            {
                                condition.Variable2Guid = variable.Guid;
                            }),
                            isEnabled: isEnabled));
                }
            }
            else if (this.condition.TriggerConditionDataType == TriggerConditionDataType.Boolean)
            {
                var variable = this.Trigger.GetVariable(this.condition.VariableGuid);
                // True and false are offered only when the left variable is Boolean; any other
                // left variable, or none, gives the empty result.
                if (variable is { VariableDataType: VariableDataType.Boolean })
                {
                    List<ITriggerOption> options = new List<ITriggerOption>();
                    var trueSaveAsString = BooleanInfo.GetSaveAsString(Boolean.True);
                    options.Add(new TriggerOption(
                        text: BooleanInfo.ToLocalizedString(true),
                        groupName: string.Empty,
                        isSelected: this.condition.BoolValue == trueSaveAsString,
                        onSelect: this.CreateTriggerChangeAction(this.condition.HistoryData, () => { this.condition.BoolValue = trueSaveAsString; })));
                    var falseSaveAsString = BooleanInfo.GetSaveAsString(Boolean.False);
                    options.Add(new TriggerOption(
                        text: BooleanInfo.ToLocalizedString(false),
                        groupName: string.Empty,
                        isSelected: this.condition.BoolValue == falseSaveAsString,
                        onSelect: this.CreateTriggerChangeAction(this.condition.HistoryData, () => { this.condition.BoolValue = falseSaveAsString; })));
                    // Always two options, true first; selection compares the saved strings, so a
                    // BoolValue matching neither leaves both unselected.
                    return options;
                }
            }

            // Reached for Variable conditions without a left variable, Boolean conditions whose
            // left variable is not Boolean, and every other data type.
            return Enumerable.Empty<ITriggerOption>();
        }

        private bool IsSelected(IVariable variable) => this.condition.Variable2Guid == variable.Guid;

        private bool IsSelected(IStateName stateName) => this.condition.ShapeStateName == stateName.Name;
    }
}
