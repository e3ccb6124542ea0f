/*
 * Ribbon command that redocks all windows of the main form. It is enabled and visible from
 * construction, and OnUpdate leaves both unchanged.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Forms;
using ZaldarenResources = Zaldaren.Resources.Properties.Resources;

namespace ElbeLia.Commands
{
    public sealed class RibbonRedockWindowsCommand : BaseCommand
    {
        internal RibbonRedockWindowsCommand()
        {
            Image = ZaldarenResources.Redock;
            Events |= ProjectEvent.CurrentProjectChanged;
            Enabled = true;
            Visible = true;

            QuickAccessKey = "R";
        }

        #region Properties

        public override string Text => ElbeLia.Properties.Resources.RedockAllNewLineWindows;

        public override string ToolTipTitle => ZaldarenResources.RedockAllWindowsToolTip;

        #endregion

        /// <summary>
        /// Does nothing when the main form is not an exMainForm.
        /// </summary>
        protected override void OnExecute(params object[] values) => (MainForm as exMainForm)?.RedockAllWindows();

        protected override void OnUpdate() { }
    }
}
