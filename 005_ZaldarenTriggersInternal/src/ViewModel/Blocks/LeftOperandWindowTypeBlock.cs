/*
 * Left-operand block that offers only the two window choices: inside the player frame, or
 * lightboxed. Its display text is fixed at construction, and it always counts as assigned.
 */
using System.Collections.Generic;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class LeftOperandWindowTypeBlock : LeftOperandBlockBase
    {
        public override string DisplayText { get; }

        public override bool IsAssigned => true;

        public LeftOperandWindowTypeBlock(ITrigger trigger, IConditionItem condition, Grouping grouping, string displayText) : base(trigger, condition, grouping)
        {
            DisplayText = displayText;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            return GetWindowOptions();
        }
    }
}
