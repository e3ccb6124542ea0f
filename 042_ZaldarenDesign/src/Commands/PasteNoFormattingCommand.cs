/*
 * Pastes with RemoveFormatting under its own undo name. The command has no shortcut, uses "H" as
 * its quick access key and has empty text.
 */
using Zaldaren.Resources;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Model;

namespace Zaldaren.Design.Commands
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public sealed class PasteNoFormattingCommand : BaseCommand
    {
        internal PasteNoFormattingCommand()
        {
            Shortcut = Shortcut.None;
            Image = StockResources.GetSharedImage(StockImages.PasteNoFormattingIcon16);
            QuickAccessKey = "H";
        }

        public override string Text
        {
            get { return string.Empty; }
        }

        public override string ToolTipTitle
        {
            get { return Resources.PasteNoFormattingCommandToolTipTitle; }
        }

        protected override void OnExecute(params object[] values)
        {
            PasteCommand.Paste(Resources.PasteNoFormattingCommandTransactionName, PasteFormatting.RemoveFormatting);
        }

        protected override void OnUpdate()
        {
            // Shown only while the command registered as "PasteClip" is hidden, so the two never
            // appear together.
            Visible = !Command.GetCommand("PasteClip").Visible;
        }
    }
}
