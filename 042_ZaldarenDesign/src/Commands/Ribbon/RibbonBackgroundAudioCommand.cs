/*
 * Ribbon command that offers the background audio popup. It is shown and enabled only while the
 * background view is active. Subscribing to ViewChanged makes the state refresh whenever the view
 * switches. The popup is built on first request and released on dispose.
 */
using System.Windows.Forms;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;


namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonBackgroundAudioCommand : BaseCommand, IRibbonPopupCommand
    {
        private BackgroundAudioRibbonPopup popup;

        public override string Text
        {
            get
            { 
                return Zaldaren.Design.Properties.Resources.SoundNewLine; 
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return Zaldaren.Design.Properties.Resources.RibbonBackgroundAudioCommandToolTip;
            }
        }

        public Windows.Forms.Ribbon.IRibbonPopup Popup
        {
            // Lazily creates the BackgroundAudioRibbonPopup once and returns the same instance
            // afterwards.
            get { return popup ?? (popup = new BackgroundAudioRibbonPopup()); }
        }

        private RibbonBackgroundAudioCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.back);
            // Only view changes trigger OnUpdate, which is all that visibility depends on.
            Events = ProjectEvent.ViewChanged;
            QuickAccessKey = "O";
        }

        /// <summary>
        /// The popup is disposed only if it was created, and the field is cleared.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                if (popup != null)
                {
                    popup.Dispose();
                    popup = null;
                }
            }
        }

        /// <summary>
        /// Empty, because the work happens inside the popup.
        /// </summary>
        protected override void OnExecute(params object[] values)
        {
           
        }

        protected override void OnUpdate()
        {
            // Enabled follows Visible, so the command is either shown and usable or hidden and
            // disabled.
            Visible = View == ViewType.Background;
            Enabled = Visible;
        }
    }
}
