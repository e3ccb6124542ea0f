/*
 * Pastes with MatchDestinationFormatting through PasteCommand.Paste. It stays visible only while
 * the clipboard holds content where formatting can matter. With the coordinator feature on, that
 * means rich text, shapes, slides or scenes in the current snapshot. Otherwise it checks the
 * system data object for either RTF format, shapes, slides or scenes.
 */
using Zaldaren.Resources;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;
using Zaldaren.Design.Properties;
using Zaldaren.Model;

namespace Zaldaren.Design.Commands
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public sealed class PasteWithFormattingCommand : BaseCommand
    {
        internal PasteWithFormattingCommand()
        {
            Shortcut = Shortcut.None;
            Image = StockResources.GetSharedImage(StockImages.PasteWithFormattingIcon16);
            QuickAccessKey = "K";
        }

        public override string Text
        {
            get { return string.Empty; }
        }

        public override string ToolTipTitle
        {
            get { return Resources.PasteWithFormattingCommandToolTipTitle; }
        }

        protected override void OnExecute(params object[] values)
        {
            PasteCommand.Paste(Resources.PasteWithFormattingCommandTransactionName, PasteFormatting.MatchDestinationFormatting);
        }

        protected override void OnUpdate()
        {
            // The command's visibility changes here; its enabled state is left as it is.
            if (Zaldaren.Configuration.Features.ClipboardCoordinator.IsAvailable())
            {
                var snapshot = PasteCommand.Coordinator.CurrentSnapshot;
                Visible = snapshot.Contains(Zaldaren.Design.Clipboard.ClipboardPayloadKind.RichText) ||
                          snapshot.Contains(Zaldaren.Design.Clipboard.ClipboardPayloadKind.Shapes) ||
                          snapshot.Contains(Zaldaren.Design.Clipboard.ClipboardPayloadKind.Slides) ||
                          snapshot.Contains(Zaldaren.Design.Clipboard.ClipboardPayloadKind.Scenes);
                return;
            }

            var dataObject = ClipboardEx.GetDataObject();
            // Both the no-objects RTF format and standard RTF count as rich text.
            Visible = dataObject != null && (dataObject.GetDataPresent(RichTextBoxEx.CF_RTFNOOBJS) ||
                                             dataObject.GetDataPresent(DataFormats.Rtf) ||
                                             dataObject.ContainsShapes() ||
                                             dataObject.ContainsSlides() ||
                                             dataObject.ContainsScenes());
        }
    }
}
