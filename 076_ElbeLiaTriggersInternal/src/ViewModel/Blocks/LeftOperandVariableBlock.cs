/*
 * Left operand restricted to variables, offering both the flat and the grouped variable lists.
 * IsAssigned is fixed at construction from the regular or special variable lookup, while
 * DisplayText is recomputed on each read.
 */
using System.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal sealed class LeftOperandVariableBlock(ITrigger trigger, IConditionItem condition)
    : LeftOperandBlockBase(trigger, condition)
{
    public override string DisplayText => VariableDisplayText;

    public override bool IsAssigned { get; } =
        (trigger.GetVariable(condition.VariableGuid) ?? trigger.GetSpecialVariable(condition.VariableGuid)) is not null;

    protected override IEnumerable<ITriggerOption> GetOptions() => VariableOptions.All;
    protected override IEnumerable<ITriggerOption> GetGroupedOptions() => VariableOptions.Grouped;
}
