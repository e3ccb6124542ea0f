/*
 * Key editor block that keeps one Keys value in the trigger unit. Keys.None means nothing is
 * assigned, and reading and writing Value both go straight through the unit.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Triggers.Internal.ViewModel;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class SourceKeyPressBlock : EditableBlock, IValueBlock<Keys>
    {
        private readonly Grouping grouping;
        private readonly ITriggerUnit<Keys> triggerUnit;

        /// <summary>
        /// Keys.None shows Unassigned; any other key is turned into text by
        /// OnKeyPressTextBox.KeyToText.
        /// </summary>
        public override string DisplayText => this.IsAssigned ? OnKeyPressTextBox.KeyToText(this.triggerUnit.GetCurrent(this.Trigger)) : Resources.Unassigned;

        public override EditorType EditorType => EditorType.Key;

        /// <summary>
        /// In the TargetObjectAction grouping the key is coloured as a value, otherwise as an item;
        /// the selected colour follows the same rule.
        /// </summary>
        protected override Color AssignedColor => this.grouping == Grouping.TargetObjectAction ? TriggersListStyles.ValueFontColor : TriggersListStyles.ItemFontColor;

        protected override Color AssignedSelectedColor => this.grouping == Grouping.TargetObjectAction ? TriggersListStyles.SelectedValueFontColor : TriggersListStyles.SelectedItemFontColor;

        public override bool IsAssigned => this.triggerUnit.GetCurrent(this.Trigger) != Keys.None;

        public Keys Value
        {
            get => triggerUnit.GetCurrent(this.Trigger);
            // The setter builds the unit change action and runs it at once.
            set => this.CreateUnitChangeAction(this.triggerUnit, value).Invoke();
        }

        public SourceKeyPressBlock(ITrigger trigger, Grouping grouping, ITriggerUnit<Keys> triggerUnit)
            : base(trigger)
        {
            this.grouping = grouping;
            this.triggerUnit = triggerUnit;
        }
    }
}
