/*
 * Defines the striped right arrow command. The internal constructor sets the inherited Image,
 * ShapeType and ShapeRendererType to that arrow, and Text, ToolTipTitle and TransactionName return
 * localized strings for the menu, tooltip and undo entry.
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
    public sealed class NewStripedRightArrowCommand : NewDrawingShapeCommand
    {
        internal NewStripedRightArrowCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.StripedRightArrow);
            // The shape class comes from the Arrows namespace, and the renderer kind names the
            // same arrow.
            ShapeType = typeof(StripedRightArrowShape);
            ShapeRendererType = ShapeRendererType.StripedRightArrow;
        }

        public override string Text
        {
            get { return Properties.Resources.NewStripedRightArrowCommandText; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.NewStripedRightArrowCommandToolTipTitle; }
        }

        protected override string TransactionName
        {
            get { return Properties.Resources.NewStripedRightArrowCommandTransactionName; }
        }
    }
}
