/*
 * Reuses the action combo box for variable-adjusting triggers, changing only the assigned text
 * colour to the list's ordinary item font colour.
 */
using System;
using System.Drawing;
using Zaldaren.Design.Triggers;
using Action = Zaldaren.Design.Triggers.Action;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class AdjustVariableActionBlock : ActionBlock
    {
        protected override Color AssignedColor { get { return TriggersListStyles.ItemFontColor; } }

        public AdjustVariableActionBlock(ITrigger trigger, string displayText, ITriggerUnit<Tuple<Action, string>> triggerUnit) : base(trigger, displayText, triggerUnit)
        {
        }
    }
}
