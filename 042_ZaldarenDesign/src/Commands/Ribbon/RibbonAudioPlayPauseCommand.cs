/*
 * Ribbon command for an audio play/pause button with an image and tooltip but no text. Its
 * constructor and every update leave it disabled, and executing it does nothing.
 */
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;
using System.Windows.Forms;


namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonAudioPlayPauseCommand : BaseCommand
    {
        internal RibbonAudioPlayPauseCommand()
        {
            Enabled = false;
            Shortcut = Shortcut.None;
            Image = StockResources.GetSharedImage(StockImages.AudioPlay);
        }

        public override string Text
        {
            get
            {
                return string.Empty;
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return Zaldaren.Design.Properties.Resources.AudioPlayPauseToolTipTitle;
            }
        }

        protected override void OnExecute(params object[] values)
        {
        }

        /// <summary>
        /// Disables the command on every update, so it cannot become enabled through this class.
        /// </summary>
        protected override void OnUpdate()
        {
            Enabled = false;
        }
    }
}
