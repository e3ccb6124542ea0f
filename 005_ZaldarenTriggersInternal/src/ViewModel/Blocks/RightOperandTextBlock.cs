/*
 * String editor block bound to a condition's Value1. Reads return the raw value, and writes go
 * through CreateTriggerChangeAction with the condition's HistoryData and are run at once.
 */
using System.Drawing;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class RightOperandTextBlock : EditableBlock, IValueBlock<string>
    {
        private readonly IConditionItem condition;

        /// <summary>
        /// Null or empty text is shown with the blank placeholder, while Value still returns the
        /// raw, possibly empty, string.
        /// </summary>
        public override string DisplayText => !string.IsNullOrEmpty(this.condition.Value1) ? this.condition.Value1 : Resources.TriggerBlank;
        public override EditorType EditorType => EditorType.String;

        public string Value
        {
            get => this.condition.Value1;
            set
            {
                this.CreateTriggerChangeAction(condition.HistoryData, () =>
                {
                    this.condition.Value1 = value;
                }).Invoke();
            }
        }

        /// <summary>
        /// Always counts as assigned; an empty value shows as blank, never as Unassigned.
        /// </summary>
        public override bool IsAssigned => true;

        protected override Color AssignedColor => TriggersListStyles.ValueFontColor;

        protected override Color AssignedSelectedColor => TriggersListStyles.SelectedValueFontColor;

        public RightOperandTextBlock(ITrigger trigger, IConditionItem condition)
            : base(trigger)
        {
            this.condition = condition;
        }
    }
}
