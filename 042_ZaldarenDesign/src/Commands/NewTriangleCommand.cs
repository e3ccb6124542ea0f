/*
 * Defines the triangle command. The internal constructor sets the inherited Image, ShapeType and
 * ShapeRendererType to the triangle, and three overrides return its localized menu text, tooltip
 * title and undo transaction name.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Undo;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    public sealed class NewTriangleCommand : NewDrawingShapeCommand
    {
        internal NewTriangleCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.Triangle);
            // The shape class is taken from the Basic shapes namespace.
            ShapeType = typeof(TriangleShape);
            ShapeRendererType = ShapeRendererType.Triangle;
        }

        public override string Text
        {
            get { return Properties.Resources.NewTriangleCommandText; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.NewTriangleCommandToolTipTitle; }
        }

        protected override string TransactionName
        {
            get { return Properties.Resources.NewTriangleCommandTransactionName; }
        }
    }
}
