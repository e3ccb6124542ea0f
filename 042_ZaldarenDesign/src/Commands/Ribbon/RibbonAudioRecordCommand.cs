/*
 * Ribbon command for an audio record button showing an image and tooltip but no text. It starts
 * disabled, stays disabled on every update, and does nothing on execute.
 */
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;
using System.Windows.Forms;


namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonAudioRecordCommand : BaseCommand
    {
        internal RibbonAudioRecordCommand()
        {
            Enabled = false;
            Shortcut = Shortcut.None;
            Image =StockResources.GetSharedImage(StockImages.audioRecord);
            // These events only cause OnUpdate to run, and OnUpdate always disables the command.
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
                return Zaldaren.Design.Properties.Resources.AudioRecordToolTipTitle;
            }
        }

        protected override void OnExecute(params object[] values)
        {
        }

        /// <summary>
        /// Sets Enabled to false on every refresh, regardless of slide or selection.
        /// </summary>
        protected override void OnUpdate()
        {
            Enabled = false;
        }
    }
}
