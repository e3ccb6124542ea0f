/*
 * Configures the single snipped-corner rectangle command. The internal constructor sets the
 * inherited Image, ShapeType and ShapeRendererType to that variant, and Text, ToolTipTitle and
 * TransactionName read their values from the localized design resources.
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
    public sealed class NewSnipSingleCornerRectangleCommand : NewDrawingShapeCommand
    {
        internal NewSnipSingleCornerRectangleCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.SnipSingleCornerRectangle);
            // The shape class, the renderer kind and the stock image above all refer to the
            // single-corner variant.
            ShapeType = typeof(SnipSingleCornerShape);
            ShapeRendererType = ShapeRendererType.SnipSingleCorner;
        }

        public override string Text
        {
            get { return Properties.Resources.NewSnipSingleCornerRectangleCommandText; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.NewSnipSingleCornerRectangleCommandToolTipTitle; }
        }

        protected override string TransactionName
        {
            get { return Properties.Resources.NewSnipSingleCornerRectangleCommandTransactionName; }
        }
    }
}
