/*
 * Left-hand block of a trigger condition that shows what kind of condition it is. A caller-given
 * display text wins; otherwise the text is chosen by the condition's data type. Variable
 * conditions are drawn in the variable font colours, and all others use the item colours.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using ElbeLia.Triggers.Properties;
using Zaldaren.Undo;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    internal class ConditionTypeBlock : LeftOperandBlockBase
    {
        private readonly string displayText;

        public ConditionTypeBlock(ITrigger trigger, IConditionItem condition, string displayText) : base(trigger, condition)
        {
            this.displayText = displayText;
        }

        public override string DisplayText => DisplayTextDefault;

        private string DisplayTextDefault
        {
            get
            {
                // Null or empty text falls through to the data-type switch.
                if (!string.IsNullOrEmpty(displayText))
                {
                    return displayText;
                }

                switch (Condition.TriggerConditionDataType)
                {
                    case TriggerConditionDataType.ShapeState:
                        return ShapeStateDisplayText;
                    case TriggerConditionDataType.VariableValue:
                    case TriggerConditionDataType.VariableVariable:
                        return VariableDisplayText;
                    case TriggerConditionDataType.WindowType:
                        // Window-type conditions have no fallback text, so building one without
                        // displayText throws as soon as DisplayText is read.
                        throw new InvalidEnumArgumentException("WindowType needs display text!");
                    case TriggerConditionDataType.Language:
                        return LanguageDisplayText;
                    default:
                        // Any data type not listed above also throws.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// The block counts as assigned whatever its state, so EditableBlock uses AssignedColor and
        /// AssignedSelectedColor rather than the unassigned styles.
        /// </summary>
        public override bool IsAssigned => true;

        protected override Color AssignedColor
        {
            get
            {
                if (IsVariableCondition)
                {
                    return TriggersListStyles.VariableFontColor;
                }

                return TriggersListStyles.ItemFontColor;
            }
        }

        protected override Color AssignedSelectedColor
        {
            get
            {
                if (IsVariableCondition)
                {
                    return TriggersListStyles.SelectedVariableFontColor;
                }

                return TriggersListStyles.SelectedItemFontColor;
            }
        }

        /// <summary>
        /// Covers both the VariableValue and VariableVariable data types.
        /// </summary>
        private bool IsVariableCondition => Condition.TriggerConditionDataType == TriggerConditionDataType.VariableValue || Condition.TriggerConditionDataType == TriggerConditionDataType.VariableVariable;
    }
}
