/*
 * Ribbon command for an audio stop button with image and tooltip but no text. Executing it asks
 * UpdateAudioRibbonCommands to refresh.
 */
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;
using System.Windows.Forms;


namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonAudioStopCommand : BaseCommand
    {
        internal RibbonAudioStopCommand()
        {
            Enabled = false;
            Shortcut = Shortcut.None;
            Image = StockResources.GetSharedImage(StockImages.AudioStop);
            // Nothing in this class enables the command after construction, because OnUpdate is
            // empty.
            Events = ProjectEvent.CurrentSlideChanged | ProjectEvent.ShapeSelectionChanged;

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
                return Zaldaren.Design.Properties.Resources.AudioStopToolTipTitle;
            }
        }

        /// <summary>
        /// Stopping here consists only of refreshing the audio ribbon commands through
        /// UpdateAudioRibbonCommands.
        /// </summary>
        protected override void OnExecute(params object[] values)
        {
            UpdateAudioRibbonCommands.Update();
        }

        protected override void OnUpdate()
        {
        }
    }
}
