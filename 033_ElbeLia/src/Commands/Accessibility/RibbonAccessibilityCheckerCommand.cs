/*
 * Ribbon entry for the accessibility checker, with its own text, tooltip, quick access key and
 * image. Its checked state reflects whether the checker's bottom panel is showing.
 */
using Zaldaren.Design;
using ElbeLia.Properties;
using ElbeLia.Shared;
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms.Controls.CollapsiblePanel;
using ElbeLia.Forms;

namespace ElbeLia.Commands.Accessibility
{
    public sealed class RibbonAccessibilityCheckerCommand: AccessibilityCheckerCommand
    {
        public override string Text
        {
            get
            {
                return Resources.RibbonAccessibilityCheckerCommandText;
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return Resources.RibbonAccessibilityCheckerCommandToolTip;
            }
        }

        protected override string PanelOpeningSourceName
        {
            get { return "Ribbon"; }
        }

        public RibbonAccessibilityCheckerCommand()
        {
            QuickAccessKey = "A";
            Image = SR.GetSharedImage(SharedImages.Accessibility);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            var form = BaseCommand.MainForm as exMainForm;
            // Since && binds tighter than ||, this is checked when the bottom panel is expanded,
            // or when the bottom panel command's tab page floats and that command is visible. If
            // the main form isn't an exMainForm, the null-conditional makes both parts false.
            Checked = (form != null && !form.ClosablePinnableBottomPanel.Collapsed) ||
                      form?.ClosablePinnableBottomPanel.TabControl.GetFloatingTabPage(BottomPanelCommand) != null
                      && BottomPanelCommand.Visible;
        }
    }
}
