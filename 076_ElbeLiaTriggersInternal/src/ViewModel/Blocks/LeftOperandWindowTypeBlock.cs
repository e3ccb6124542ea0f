/*
 * Left operand for the window-type condition, which always counts as assigned. It shows fixed text
 * given at construction and offers only the two window choices.
 */
using System.Collections.Generic;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal sealed class LeftOperandWindowTypeBlock : LeftOperandBlockBase
{
    public override string DisplayText { get; }

    public override bool IsAssigned => true;

    public LeftOperandWindowTypeBlock(ITrigger trigger, IConditionItem condition, string displayText) : base(trigger, condition) => DisplayText = displayText;

    protected override IEnumerable<ITriggerOption> GetOptions() => GetWindowOptions();
}
