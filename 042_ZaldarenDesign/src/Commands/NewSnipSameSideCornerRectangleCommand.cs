/*
 * Describes the rectangle command whose two corners on one side are snipped. The constructor
 * assigns the inherited Image, ShapeType and ShapeRendererType, and the three string overrides
 * return localized menu, tooltip and undo transaction texts.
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
    public sealed class NewSnipSameSideCornerRectangleCommand : NewDrawingShapeCommand
    {
        internal NewSnipSameSideCornerRectangleCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.SnipSameSideCornerRectangle);
            // SnipSameSideCornerShape from the Rectangles namespace is paired with the
            // SnipSameSideCorner renderer kind, so both name the same variant.
            ShapeType = typeof(SnipSameSideCornerShape);
            ShapeRendererType = ShapeRendererType.SnipSameSideCorner;
        }

        public override string Text
        {
            get { return Properties.Resources.NewSnipSameSideCornerRectangleCommandText; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.NewSnipSameSideCornerRectangleCommandToolTipTitle; }
        }

        protected override string TransactionName
        {
            get { return Properties.Resources.NewSnipSameSideCornerRectangleCommandTransactionName; }
        }
    }
}
