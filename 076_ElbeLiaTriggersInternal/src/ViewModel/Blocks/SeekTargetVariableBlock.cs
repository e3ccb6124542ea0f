/*
 * Lets the user pick the number variable a seek trigger uses, showing its name, or the unassigned
 * text when the unit holds null.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal sealed class SeekTargetVariableBlock(ITrigger trigger, ITriggerUnit<IVariableWrapper> triggerUnit) : VariableBlockBase(trigger, triggerUnit) {

    public override string DisplayText {
        get {
            IVariableWrapper current = triggerUnit.GetCurrent(Trigger);
            if (current == null) {
                return Zaldaren.Design.Properties.Resources.Unassigned;
            }

            return current.Name;
        }
    }

    /// <summary>
    /// A null variable is the only unassigned state.
    /// </summary>
    public override bool IsAssigned => triggerUnit.GetCurrent(Trigger) != null;
    protected override System.Drawing.Color AssignedColor => TriggersListStyles.VariableFontColor;
    protected override System.Drawing.Color AssignedSelectedColor => TriggersListStyles.SelectedVariableFontColor;
    protected override VariableDataType? VariableCreationDataTypeFilter => VariableDataType.Number;

    protected override IEnumerable<IVariableWrapper> GetVariablesForOptions() {
        // Result variables are left out and only Number variables remain. They are sorted by name
        // with a natural comparer, so var2 comes before var10.
        return trigger.Variables.Where(variable => 
            !variable.IsResults && 
            variable.VariableDataType == VariableDataType.Number)
            .OrderBy(variable => variable.Name, new NaturalStringComparer());
    }
}
