using System.Windows.Forms;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    using Resources = Zaldaren.Design.Properties.Resources;

    /// <summary>
    /// Default Ctrl+X command: cuts what the clipboard binding holds, in one undo step.
    /// </summary>
    [Command("Cut")]
    public class CutCommand : BaseCommand
    {
        protected CutCommand()
        {
            Shortcut = Shortcut.CtrlX;
            Image = StockResources.GetSharedImage(StockImages.Cut16);
            Events = ProjectEvent.ShapeSelectionChanged | ProjectEvent.ClipboardChanged;
        }

        public override string Text => Resources.CutCommandText;

        public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.CutToolTip;

        protected override void OnExecute(params object[] values)
        {
            IClipboard clip = UI.Ribbon.FormatterContext.ClipboardBinding;
            if (clip is not { CanCut: true })
            {
                return;
            }

            using (UndoManager.BeginUndoGrouping(Resources.CutCommandTransactionName))
            {
                clip.Cut();
            }
        }

        protected override void OnUpdate()
        {
            IClipboard clip = UI.Ribbon.FormatterContext.ClipboardBinding;
            Visible = clip is not IProject || EditingSlide;
            Enabled = Visible && (clip?.CanCut ?? false);
        }
    }
}
