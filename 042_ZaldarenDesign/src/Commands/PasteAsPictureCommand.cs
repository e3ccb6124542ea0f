/*
 * Pastes clipboard content as a picture. It delegates to PasteCommand.Paste with Picture
 * formatting, and it offers the quick-access key U.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Diagnostics.Instrumentation;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    public sealed class PasteAsPictureCommand : BaseCommand
    {
        internal PasteAsPictureCommand()
        {
            Shortcut = Shortcut.None;
            Image = StockResources.GetSharedImage(StockImages.Picture);
            QuickAccessKey = "U";
        }

        public override string Text { get { return string.Empty; } }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.PasteAsPictureCommandToolTipTitle; }
        }

        protected override void OnExecute(params object[] values)
        {
            // Reuses the insert-picture undo name instead of a paste-specific one.
            PasteCommand.Paste(Properties.Resources.InsertPictureCommandTransactionName, PasteFormatting.Picture);
        }

        /// <summary>
        /// Empty, so Visible and Enabled keep whatever values were set elsewhere.
        /// </summary>
        protected override void OnUpdate()
        {
        }
    }
}
