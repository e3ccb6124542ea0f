/*
 * Defines the movie ribbon's preview command. It extends MoviePreviewCommand with ribbon text, a
 * tooltip and an icon that changes with the preview state. It starts visible but disabled, and it
 * updates again on project, slide and shape-selection changes.
 */
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;
using System.Drawing;

namespace Zaldaren.Design.Commands.Ribbon
{
    ///<summary>
    /// RibbonMoviePreviewCommand
    ///</summary>
    public class RibbonMoviePreviewCommand : MoviePreviewCommand
    {
        #region Class Methods
        /// <summary>
        /// Enabled starts false so that the button stays unusable until the first update runs.
        /// </summary>
        protected RibbonMoviePreviewCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.Preview);
            Visible = true;
            Enabled = false;
            Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.ShapeSelectionChanged;
            QuickAccessKey = "P";
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value></value>
        public override string Text
        {
            get { return Properties.Resources.Preview; }
        }

        /// <summary>
        /// Gets the tool tip title.
        /// </summary>
        /// <value></value>
        public override string ToolTipTitle
        {
            get { return Zaldaren.Resources.Properties.Resources.MoviePreviewToolTip; }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Called when update.
        /// </summary>
        protected override void OnUpdate()
        {
            // The base update runs first, so its decisions about enabled state come before the
            // icon is chosen here.
            base.OnUpdate();
            if (SlideView != null)
            {
                // If either a video preview or a web object preview is running, the Preview32
                // image is shown; otherwise the normal Preview image is used.
                if (SlideView.VideoPreviewing || SlideView.WebObjectPreviewing)
                {
                    Image = StockResources.GetSharedImage(StockImages.Preview32);
                }
                else
                {
                    Image = StockResources.GetSharedImage(StockImages.Preview);
                }
            }
            // Visible is set after the base update, so the button stays shown whatever the base
            // set.
            Visible = true;

           
        }

        #endregion
    }
}
