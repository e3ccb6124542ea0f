using System.Windows.Forms;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    using Resources = Zaldaren.Design.Properties.Resources;

    /// <summary>
    /// Default Ctrl+C command: copies what the clipboard binding holds (the selected shapes,
    /// slides or text), as the paste command pastes into it.
    /// </summary>
    [Command("Copy")]
    public class CopyCommand : BaseCommand
    {
        protected CopyCommand()
        {
            Shortcut = Shortcut.CtrlC;
            Image = StockResources.GetSharedImage(StockImages.Copy16);
            Events = ProjectEvent.ShapeSelectionChanged | ProjectEvent.ClipboardChanged;
        }

        public override string Text => Resources.CopyCommandText;

        public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.CopyToolTip;

        protected override void OnExecute(params object[] values)
        {
            IClipboard clip = UI.Ribbon.FormatterContext.ClipboardBinding;
            if (clip is { CanCopy: true })
            {
                clip.Copy();
            }
        }

        protected override void OnUpdate()
        {
            IClipboard clip = UI.Ribbon.FormatterContext.ClipboardBinding;
            // Copying the project's selection needs a slide being edited, as pasting into it does.
            Visible = clip is not IProject || EditingSlide;
            Enabled = Visible && (clip?.CanCopy ?? false);
        }
    }
}
