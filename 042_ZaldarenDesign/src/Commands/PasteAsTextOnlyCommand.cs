/*
 * Pastes clipboard content as plain text through PasteCommand.Paste with TextOnly formatting. The
 * command is shown only when rich text is on the clipboard and PasteClip is hidden. When the
 * ClipboardCoordinator feature is available, rich text is checked in the coordinator snapshot;
 * otherwise it is checked in the Windows Forms data object.
 */
using System;

using Zaldaren.Design.Clipboard;
using Zaldaren.Design.Properties;
using Zaldaren.Diagnostics.Instrumentation;
using Zaldaren.Drawing;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    public sealed class PasteAsTextOnlyCommand : BaseCommand
    {
        internal PasteAsTextOnlyCommand()
        {
            Shortcut = Shortcut.None;
            Image = StockResources.GetSharedImage(StockImages.Text);
            QuickAccessKey = "T";
        }

        public override string Text { get { return string.Empty; } }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.PasteAsTextOnlyCommandToolTipTitle; }
        }

        protected override void OnExecute(params object[] values)
        {
            PasteCommand.Paste(Properties.Resources.PasteAsTextOnlyCommandTransactionName, PasteFormatting.TextOnly);
        }

        protected override void OnUpdate()
        {
            // When the coordinator feature is on, its snapshot is the only source, and the data
            // object branch below is skipped.
            if (Zaldaren.Configuration.FeatureExtensions.IsAvailable(Zaldaren.Configuration.Features.ClipboardCoordinator))
            {
                // Reads PasteClip's Visible as last set, so the result depends on PasteClip having
                // been updated first.
                Visible = PasteCommand.Coordinator.CurrentSnapshot.Contains(ClipboardPayloadKind.RichText) && !Command.GetCommand("PasteClip").Visible;
                return;
            }

            System.Windows.Forms.IDataObject dataObj = ClipboardEx.GetDataObject();
            // A null data object hides the command; Enabled is never changed here.
            Visible = dataObj != null
                      && (dataObj.GetDataPresent(RichTextBoxEx.CF_RTFNOOBJS) || dataObj.GetDataPresent(System.Windows.Forms.DataFormats.Rtf)) // Any rich text data
                      && !Command.GetCommand("PasteClip").Visible; // Don't show if PasteClip is visible
        }
    }
}
