/*
 * Labels the left-hand side of a condition and offers the kinds of thing it can test. A display
 * text passed to the constructor wins. Otherwise the text follows the condition's data type, using
 * the shape-state or variable text from the base class. The options join the base class's
 * variable, shape and window lists in that order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class ConditionTypeBlock : LeftOperandBlockBase
    {
        private readonly string displayText;

        public override string DisplayText
        {
            get
            {
                if (!string.IsNullOrEmpty(displayText))
                {
                    return displayText;
                }
                // Window conditions must be given display text; that type, and any type not listed
                // here, throws instead of returning a label.
                switch (Condition.TriggerConditionDataType)
                {
                    case
                        TriggerConditionDataType.ShapeState:
                        return ShapeStateDisplayText;
                    case TriggerConditionDataType.VariableText:
                    case TriggerConditionDataType.VariableNumber:
                        return VariableDisplayText;
                    case TriggerConditionDataType.WindowType:
                        throw new InvalidEnumArgumentException("WindowType needs display text!");
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public override bool IsAssigned { get { return true; } }

        protected override System.Drawing.Color AssignedColor { get { return TriggersListStyles.ItemFontColor; } }
        protected override System.Drawing.Color AssignedSelectedColor { get { return TriggersListStyles.SelectedItemFontColor; } }

        public ConditionTypeBlock(ITrigger trigger, IConditionItem condition, Grouping grouping, string displayText) : base(trigger, condition, grouping)
        {
            this.displayText = displayText;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            var items = new List<ITriggerOption>();
            items.AddRange(GetVariableOptions());
            items.AddRange(GetShapeOptions());
            items.AddRange(GetWindowOptions());
            return items;
        }
    }
}
