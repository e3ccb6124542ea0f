/*
 * Sets up the rectangle command with snipped diagonal corners. The internal constructor fills the
 * inherited Image, ShapeType and ShapeRendererType, and Text, ToolTipTitle and TransactionName
 * return the localized strings for that shape.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Rectangles;
using Zaldaren.Undo;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    public sealed class NewSnipDiagonalCornerRectangleCommand : NewDrawingShapeCommand
    {
        /// <summary>
        /// Internal, so only code in this assembly can create the command; the image, shape class
        /// and renderer kind all refer to the diagonal-corner variant.
        /// </summary>
        internal NewSnipDiagonalCornerRectangleCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.SnipDiagonalCornerRectangle);
            ShapeType = typeof(SnipDiagonalCornerShape);
            ShapeRendererType = ShapeRendererType.SnipDiagonalCorner;
        }

        public override string Text
        {
            get { return Properties.Resources.NewSnipDiagonalCornerRectangleCommandText; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.NewSnipDiagonalCornerRectangleCommandToolTipTitle; }
        }

        protected override string TransactionName
        {
            get { return Properties.Resources.NewSnipDiagonalCornerRectangleCommandTransactionName; }
        }
    }
}
