/*
 * Numeric editor block for one bound of a condition's numeric right operand. isUpperBound makes
 * both reading and writing use FloatValue2 instead of FloatValue1, so two instances can edit the
 * lower and upper bounds of one condition.
 */
using System.Drawing;
using System.Globalization;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class RightOperandNumericBlock : EditableBlock, INumericEditorBlock
    {
        private readonly IConditionItem condition;
        private readonly bool isUpperBound;

        /// <summary>
        /// Two decimals in the current culture, matching DecimalPlaces; for example 3.5 shows as
        /// 3.50 where the decimal separator is a period.
        /// </summary>
        public override string DisplayText => this.isUpperBound ? this.condition.FloatValue2.ToString("F2", CultureInfo.CurrentCulture) : this.condition.FloatValue1.ToString("F2", CultureInfo.CurrentCulture);
        public override EditorType EditorType => EditorType.Numeric;
        public int DecimalPlaces => 2;
        public double Increment => 1;
        /// <summary>
        /// The editor allows the whole double range, stepping by 1.
        /// </summary>
        public double Minimum => double.MinValue;
        public double Maximum => double.MaxValue;

        public double Value
        {
            get => this.isUpperBound ? (double) this.condition.FloatValue2 : (double) this.condition.FloatValue1;
            set
            {
                // Each set builds the change action with the condition's HistoryData and runs it
                // at once, so the write goes through the same path as combo-box choices.
                this.CreateTriggerChangeAction(condition.HistoryData, () =>
                {
                    if (this.isUpperBound)
                    {
                        this.condition.FloatValue2 = value;
                    }
                    else
                    {
                        this.condition.FloatValue1 = value;
                    }
                }).Invoke();
            }
        }

        /// <summary>
        /// A number is always present, so the block always counts as assigned.
        /// </summary>
        public override bool IsAssigned => true;

        protected override Color AssignedColor => TriggersListStyles.ValueFontColor;

        protected override Color AssignedSelectedColor => TriggersListStyles.SelectedValueFontColor;

        public RightOperandNumericBlock(ITrigger trigger, IConditionItem condition, bool isUpperBound)
            : base(trigger)
        {
            this.condition = condition;
            this.isUpperBound = isUpperBound;
        }
    }
}
