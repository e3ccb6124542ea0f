/*
 * Ribbon command for an audio delete button with an image and tooltip but empty text. OnUpdate
 * always disables it, and OnExecute has no body, so it never acts as written.
 */
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;
using System.Windows.Forms;


namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonAudioDeleteCommand : BaseCommand
    {
        internal RibbonAudioDeleteCommand()
        {
            Enabled = false;
            Shortcut = Shortcut.None;
            Image = StockResources.GetSharedImage(StockImages.AudioDelete);
            // The subscribed events trigger OnUpdate, which always leaves the command disabled.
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
                return Zaldaren.Design.Properties.Resources.AudioDeleteToolTipTitle;
            }
        }

        protected override void OnExecute(params object[] values)
        {
           
        }

        /// <summary>
        /// Enabled is forced to false on every refresh, overriding any other state.
        /// </summary>
        protected override void OnUpdate()
        {
            Enabled = false;
        }
    }
}
