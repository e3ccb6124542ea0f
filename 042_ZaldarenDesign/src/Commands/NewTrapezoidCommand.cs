/*
 * Defines the trapezoid command. The internal constructor sets the inherited Image, ShapeType and
 * ShapeRendererType to the trapezoid, and three overrides return its localized menu text, tooltip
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
    public sealed class NewTrapezoidCommand : NewDrawingShapeCommand
    {
        internal NewTrapezoidCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.Trapezoid);
            // The shape class is taken from the Basic shapes namespace.
            ShapeType = typeof(TrapezoidShape);
            ShapeRendererType = ShapeRendererType.Trapezoid;
        }

        public override string Text
        {
            get { return Properties.Resources.NewTrapezoidCommandText; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.NewTrapezoidCommandToolTipTitle; }
        }

        protected override string TransactionName
        {
            get { return Properties.Resources.NewTrapezoidCommandTransactionName; }
        }
    }
}
