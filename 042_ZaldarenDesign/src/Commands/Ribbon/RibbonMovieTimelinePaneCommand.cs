/*
 * Defines the movie ribbon's timeline pane command, which keeps RibbonTimelinePaneCommand's
 * behavior and only replaces its icon and label text.
 */
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon
{
    ///<summary>
    /// RibbonMovieTimelinePaneCommand
    ///</summary>
    public sealed class RibbonMovieTimelinePaneCommand : RibbonTimelinePaneCommand
    {
        #region Class Methods

        /// <summary>
        /// The base constructor runs first, so the image set here replaces any image the base
        /// assigned.
        /// </summary>
        internal RibbonMovieTimelinePaneCommand():base()
        {
            Image = StockResources.GetSharedImage(StockImages.DocumentListNumberedHs);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value></value>
        public override string Text
        {
            get { return Properties.Resources.TimelineNewLinePane; }
        }

        #endregion

    }
}
