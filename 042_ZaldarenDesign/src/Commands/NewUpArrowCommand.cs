/*
 * Defines the up arrow command. The internal constructor sets the inherited Image, ShapeType and
 * ShapeRendererType to the up arrow, and three overrides return its localized menu text, tooltip
 * title and undo transaction name.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Arrows;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Undo;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    public sealed class NewUpArrowCommand : NewDrawingShapeCommand
    {
        internal NewUpArrowCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.UpArrow);
            // The shape class comes from the Arrows namespace.
            ShapeType = typeof(UpArrowShape);
            ShapeRendererType = ShapeRendererType.UpArrow;
        }

        public override string Text
        {
            get { return Properties.Resources.NewUpArrowCommandText; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.NewUpArrowCommandToolTipTitle; }
        }

        protected override string TransactionName
        {
            get { return Properties.Resources.NewUpArrowCommandTransactionName; }
        }
    }
}
