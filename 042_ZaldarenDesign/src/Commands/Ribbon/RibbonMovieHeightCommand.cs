/*
 * Defines the movie ribbon's height command, which reuses RibbonShapeHeightCommand unchanged and
 * only overrides the tooltip title with a movie-specific resource.
 */
using Zaldaren.Windows.Forms;
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;

namespace Zaldaren.Design.Commands.Ribbon
{
    ///<summary>
    /// RibbonMovieHeightCommand
    ///</summary>
    public sealed class RibbonMovieHeightCommand : RibbonShapeHeightCommand
    {

        #region Class Methods

        private RibbonMovieHeightCommand()
        {

        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the tool tip title.
        /// </summary>
        /// <value></value>
        public override string ToolTipTitle
        {
            // The title comes from the design assembly's resources, not the shared resources
            // imported above.
            get { return Zaldaren.Design.Properties.Resources.MovieHeightToolTipTitle; }
        }

        #endregion

    }
}
