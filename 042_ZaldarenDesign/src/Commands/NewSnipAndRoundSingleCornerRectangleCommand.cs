/*
 * Supplies the snip-and-round single-corner rectangle command. Its constructor points the
 * inherited Image, ShapeType and ShapeRendererType at that variant, and the overridden Text,
 * ToolTipTitle and TransactionName return matching localized strings from the design resources.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Rectangles;
using Zaldaren.Undo;
using Zaldaren.Drawing;
using Zaldaren.Globalization;
using Zaldaren.Resources;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    public sealed class NewSnipAndRoundSingleCornerRectangleCommand : NewDrawingShapeCommand
    {
        internal NewSnipAndRoundSingleCornerRectangleCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.SnipAndRoundSingleCornerRectangle);
            // The shape class comes from the Rectangles namespace, and the renderer kind, stock
            // image and resource names all carry the same SnipAndRoundSingleCorner variant name.
            ShapeType = typeof(SnipAndRoundSingleCornerShape);
            ShapeRendererType = ShapeRendererType.SnipAndRoundSingleCorner;
        }

        public override string Text
        {
            get { return Properties.Resources.NewSnipAndRoundSingleCornerRectangleCommandText; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.NewSnipAndRoundSingleCornerRectangleCommandToolTipTitle; }
        }

        protected override string TransactionName
        {
            get { return Properties.Resources.NewSnipAndRoundSingleCornerRectangleCommandTransactionName; }
        }
    }
}
