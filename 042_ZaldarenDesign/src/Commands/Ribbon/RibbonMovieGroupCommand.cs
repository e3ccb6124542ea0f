/*
 * Defines the movie ribbon's group command: all of its behavior comes from RibbonGroupCommand, and
 * it only supplies its own stock icon and label text.
 */
using Zaldaren.Resources;
using System.Drawing;

namespace Zaldaren.Design.Commands.Ribbon
{
    ///<summary>
    /// RibbonMovieGroupCommand
    ///</summary>

    public sealed class RibbonMovieGroupCommand : RibbonGroupCommand
    {
        #region Class Methods

        /// <summary>
        /// Being private, this constructor can be called only from inside the class.
        /// </summary>
        private RibbonMovieGroupCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.DocumentGroupHs);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value></value>
        public override string Text
        {
            get { return Properties.Resources.GroupNewLine; }
        }

        #endregion
    }

}
