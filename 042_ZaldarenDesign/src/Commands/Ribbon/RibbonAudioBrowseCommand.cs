/*
 * Ribbon command for an audio browse button that shows a tooltip and an image but no text. Every
 * update forces it disabled, and executing it does nothing.
 */
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;
using System.Windows.Forms;


namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonAudioBrowseCommand : BaseCommand
    {
        internal RibbonAudioBrowseCommand()
        {
            Enabled = false;
            Shortcut = Shortcut.None;
            Image = StockResources.GetSharedImage(StockImages.audioHS);
            // These events only make the framework call OnUpdate, which sets Enabled to false in
            // every case.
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
                return Zaldaren.Design.Properties.Resources.OpenAudioToolTipTitle;
            }
        }

        protected override void OnExecute(params object[] values)
        {
        }

        /// <summary>
        /// Unconditionally disabled on every update, whatever the slide or selection.
        /// </summary>
        protected override void OnUpdate()
        {
            Enabled = false;
        }
    }
}
