/*
 * Edits a trigger's JavaScript code, held as a string in a trigger unit. The block always shows a
 * fixed label and reports itself as assigned.
 */
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers.UI;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal class TargetJavascriptBlock : EditableBlock, IJavascriptBlock
    {
        private readonly ITriggerUnit<string> triggerUnit;

        public override string DisplayText => Design.Properties.Resources.Javascript;

        public override EditorType EditorType => EditorType.Javascript;

        protected override Color AssignedColor => TriggersListStyles.ObjectFontColor;

        protected override Color AssignedSelectedColor => TriggersListStyles.SelectedObjectFontColor;

        public override bool IsAssigned => true;

        public TargetJavascriptBlock(ITrigger trigger, ITriggerUnit<string> triggerUnit) : base(trigger)
        {
            this.triggerUnit = triggerUnit;
        }

        /// <summary>
        /// Opens the JavaScript dialog with the current text. Only when the dialog returns true is
        /// the edited text written through the change action; a false result leaves the trigger
        /// unchanged.
        /// </summary>
        public void Edit()
        {
            string text = triggerUnit.GetCurrent(Trigger);
            if (JavaScriptDialog.ShowJavaScriptDialog(ref text))
            {
                CreateUnitChangeAction(triggerUnit, text)();
            }
        }
    }
}
