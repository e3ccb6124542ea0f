/*
 * Declares a layout-deletion command with a menu text, a tooltip title, an image, no shortcut and
 * ShowF1 turned off. OnExecute is empty. OnUpdate keeps the command visible at all times and
 * enables it only in slide view with an open project and a current slide.
 */
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Shortcut = System.Windows.Forms.Shortcut;

namespace Zaldaren.Design.Commands
{
    public sealed class DeleteLayoutCommand : BaseCommand
    {
        internal DeleteLayoutCommand()
        {
            ShowF1 = false;
            Shortcut = Shortcut.None;
            Image = StockResources.GetSharedImage(StockImages.UnCheckedGroupItem16x16);
            Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged;
        }

        public override string Text => Zaldaren.Design.Properties.Resources.DeleteLayoutCommandText;

        public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.DeleteLayoutCommandToolTipTitle;

        protected override void OnExecute(params object[] values)
        {

        }

        protected override void OnUpdate()
        {
            Enabled = View == AppView.Slide && HasProject && ProjectProvider.CurrentSlide != null;
            Visible = true;
        }
    }
}
