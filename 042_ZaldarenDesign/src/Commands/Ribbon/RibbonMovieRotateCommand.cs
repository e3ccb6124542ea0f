/*
 * Defines the movie ribbon's rotate command, which inherits all of its rotation behavior from
 * RibbonRotateCommand and only sets its own stock icon and label text.
 */
using Zaldaren.Resources;
using System.Drawing;

namespace Zaldaren.Design.Commands.Ribbon
{
    ///<summary>
    /// RibbonMovieRotateCommand
    ///</summary>
    public sealed class RibbonMovieRotateCommand : RibbonRotateCommand
    {
        #region Class Methods

        /// <summary>
        /// Being private, this constructor can be called only from inside the class.
        /// </summary>
        private RibbonMovieRotateCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.DocumentRotateHs);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value></value>
        public override string Text
        {
            get { return Properties.Resources.RotateNewLine; }
        }

		#endregion
	}
}
