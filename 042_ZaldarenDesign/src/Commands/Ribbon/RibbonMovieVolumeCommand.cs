using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using System;

namespace Zaldaren.Design.Commands.Ribbon
{
    ///<summary>
    /// RibbonMovieVolumeCommand
    ///</summary>

    public class RibbonMovieVolumeCommand : BaseCommand, IRibbonPopupCommand
    {
        /// <summary>
        /// Created lazily by Popup and disposed with the command.
        /// </summary>
        private SoundVolumeRibbonPopup popup;
        
        #region Class Methods

        protected RibbonMovieVolumeCommand()
        {
            Image = Resources.StockResources.GetSharedImage(Resources.StockImages.ControlVolumeWave);
            Enabled = true;
            Visible = true;
            QuickAccessKey = "V";
            Events = ProjectEvent.ShapeSelectionChanged;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value></value>
        public override string Text
        {
            get { return Properties.Resources.VideoNewLineVolume; }
        }


        /// <summary>
        /// Gets the tool tip title.
        /// </summary>
        /// <value></value>
        public override string ToolTipTitle
        {
            get { return Zaldaren.Resources.Properties.Resources.MovieVolumeToolTip; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called when execute.
        /// </summary>
        /// <param name="values"></param>
        protected override void OnExecute(params object[] values)
        {

        }

        /// <summary>
        /// Handles the SoundVolumeSelected event of the popup control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SoundVolumeEventArgs"/> instance containing the event data.</param>
        private void popup_SoundVolumeSelected(object sender, SoundVolumeEventArgs e)
        {
            // The selection can change while the popup is open, so the volume is applied only when
            // a video is still selected.
            if (FormatterContext.Video != null)
            {
                FormatterContext.MovieVolume = e.Volume;
            }
        }

        /// <summary>
        /// Handles the BeforePopup event of the popup control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Zaldaren.Ribbon.BeforePopupEventArgs"/> instance containing the event data.</param>
        private void popup_BeforePopup(object sender, BeforePopupEventArgs e)
        {
            // Stops any running preview before the menu opens; SlideView is assumed non-null here.
            if (SlideView.VideoPreviewing)
            {
                SlideView.HideVideoPreview();
            }

            popup.PopulateMenu(FormatterContext.MovieVolumeRange);
        }
        /// <summary>
        /// Updates the command.
        /// </summary>
        protected override void OnUpdate()
        {
            Visible = true;
            var video = FormatterContext.Video;
            // Only file-based videos can be set; embedded web videos keep the button disabled.
            Enabled = video != null && video.VideoSourceType == VideoSourceType.Local;
        }

        #endregion

        #region IRibbonPopupCommand Members

        /// <summary>
        /// Gets the popup.
        /// </summary>
        /// <value></value>
        public IRibbonPopup Popup
        {
            get
            {
                // Created and subscribed once; later gets return the same instance, so handlers
                // are never attached twice.
                if (popup == null)
                {
                    popup = new SoundVolumeRibbonPopup();
                    popup.BeforePopup += popup_BeforePopup;
                    popup.SoundVolumeSelected += popup_SoundVolumeSelected;
                }

                return popup;
            }
        }

        #endregion

        #region IDisposable Members

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Only on explicit disposal; the popup is cleared so a later Popup access would build
            // a new one.
            if (disposing)
            {
                if (popup != null)
                {
                    popup.Dispose();
                    popup = null;
                }
            }
        }

        #endregion
    }
}
