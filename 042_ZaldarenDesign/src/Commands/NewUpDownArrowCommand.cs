/*
 * Defines the up-down arrow command. The internal constructor sets the inherited Image, ShapeType
 * and ShapeRendererType to the double-headed vertical arrow, and three overrides return its
 * localized menu text, tooltip title and undo transaction name.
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
    public sealed class NewUpDownArrowCommand : NewDrawingShapeCommand
    {
        internal NewUpDownArrowCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.UpDownArrow);
            // The shape class comes from the Arrows namespace, and the renderer kind names the
            // same arrow.
            ShapeType = typeof(UpDownArrowShape);
            ShapeRendererType = ShapeRendererType.UpDownArrow;
        }

        public override string Text
        {
            get { return Properties.Resources.NewUpDownArrowCommandText; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.NewUpDownArrowCommandToolTipTitle; }
        }

        protected override string TransactionName
        {
            get { return Properties.Resources.NewUpDownArrowCommandTransactionName; }
        }
    }
}
