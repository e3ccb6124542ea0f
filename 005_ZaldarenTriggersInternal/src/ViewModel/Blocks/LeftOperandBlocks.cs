/*
 * Defines two left-operand blocks for a trigger condition, both built on a shared base: one points
 * at a shape and the other at a variable. Each counts as assigned only when the condition's stored
 * guid resolves within its trigger, and it takes its choices from a base helper.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Zaldaren.Drawing;
using Zaldaren.Internal;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class LeftOperandShapeStateBlock : LeftOperandBlockBase
    {
        public override string DisplayText => ShapeStateDisplayText;

        /// <summary>
        /// False when the condition's shape guid no longer finds a shape in the trigger.
        /// </summary>
        public override bool IsAssigned => Trigger.FindShape(Condition.ShapeGuid) != null;

        public LeftOperandShapeStateBlock(ITrigger trigger, IConditionItem condition, Grouping grouping)
            : base(trigger, condition, grouping)
        {
        }

        /// <summary>
        /// Only the shape block swaps in the object font colors; the variable block keeps the base
        /// colors.
        /// </summary>
        protected override System.Drawing.Color AssignedColor => TriggersListStyles.ObjectFontColor;
        protected override System.Drawing.Color AssignedSelectedColor => TriggersListStyles.SelectedObjectFontColor;

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            return GetShapeOptions();
        }
    }

    internal sealed class LeftOperandVariableBlock : LeftOperandBlockBase
    {
        public override string DisplayText => VariableDisplayText;

        /// <summary>
        /// Matches the condition's variable guid against every trigger variable; an empty variable
        /// list gives false.
        /// </summary>
        public override bool IsAssigned => Trigger.Variables.Any(v => v.Guid.Equals(Condition.VariableGuid));

        public LeftOperandVariableBlock(ITrigger trigger, IConditionItem condition, Grouping grouping)
            : base(trigger, condition, grouping)
        {
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            return GetVariableOptions();
        }
    }
}
