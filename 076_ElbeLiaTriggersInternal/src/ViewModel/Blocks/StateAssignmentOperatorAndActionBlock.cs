/*
 * Operator block that also offers action choices in the same list. Its options are the base
 * class's operator options followed by those built by ActionTriggerOptionBuilder. Picking an
 * action writes the chosen value into the action unit through a trigger change action.
 */
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Enums = Zaldaren.Enums;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

using System.Collections.Generic;
using Zaldaren.Design.Triggers;
using Enums;
using ITrigger = ElbeLia.Triggers.Internal.ViewModel.ITrigger;

internal sealed class StateAssignmentOperatorAndActionBlock : StateAssignmentOperatorBlock
{
    private readonly ITriggerUnit<(Action, string Value)> triggerActionUnit;
    public override string DisplayText { get; }

    public StateAssignmentOperatorAndActionBlock(
        ITrigger trigger,
        string displayText,
        ITriggerUnit<StateOperators> triggerOperatorUnit,
        ITriggerUnit<(Action, string Value)> triggerActionUnit) : base(trigger, displayText, triggerOperatorUnit)
    {
        this.triggerActionUnit = triggerActionUnit;
        // This assignment is needed because this override has its own backing field. The base
        // constructor fills only the base class's field, which this getter never reads.
        DisplayText = displayText;
    }

    protected override IEnumerable<ITriggerOption> GetOptions()
    {
        var actionOptions = ActionTriggerOptionBuilder.Create(
            Trigger, 
            value => CreateTriggerChangeAction(_ => triggerActionUnit.SetValue(Trigger, value)),
            _ => false);
            
        return base.GetOptions().Concat(actionOptions);
    }
}
