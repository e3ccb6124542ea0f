using ElbeLia.Triggers.Internal.View;
using Zaldaren.Windows.Forms;
using System.Drawing;

using Image = System.Drawing.Image;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    using Zaldaren.Design;

    /// <summary>
    /// Block whose target is a script text that is edited in a dialog instead of picked from a
    /// list.
    /// </summary>
    internal class TargetJavaScriptBlock : EditableBlock, IJavaScriptBlock
    {
        private readonly ITriggerUnit<string> triggerUnit;
        public override string DisplayText => Design.Properties.Resources.JavaScript;

        public override ElbeLia.Triggers.Internal.ViewModel.EditorType EditorType => ElbeLia.Triggers.Internal.ViewModel.EditorType.JavaScript;
        protected override Color AssignedColor => TriggersListStyles.ObjectFontColor;
        protected override Color AssignedSelectedColor => TriggersListStyles.SelectedObjectFontColor;

        /// <summary>
        /// A null or empty script counts as unassigned.
        /// </summary>
        public override bool IsAssigned => !string.IsNullOrEmpty(triggerUnit.GetCurrent(Trigger));

        public TargetJavaScriptBlock(ITrigger trigger, ITriggerUnit<string> triggerUnit)
            : base(trigger)
        {
            this.triggerUnit = triggerUnit;
        }

        public void Edit()
        {
            var text = triggerUnit.GetCurrent(Trigger);
            // The text is only written back when the dialog reports acceptance; cancelling leaves
            // the trigger unchanged.
            if (JavaScriptEditorDialog.ShowJavaScriptEditorDialog(ref text, ZaldarenApplication.MainForm))
            {
                this.CreateUnitChangeAction(triggerUnit, text).Invoke();
            }
        }
    }
}
