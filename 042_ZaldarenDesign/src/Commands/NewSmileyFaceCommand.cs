/*
 * Defines the smiley-face command among the shape-drawing commands. The constructor sets the
 * inherited Image, ShapeType and ShapeRendererType, and three read-only overrides return localized
 * resource strings for the menu text, tooltip title and undo transaction name.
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
    public sealed class NewSmileyFaceCommand : NewDrawingShapeCommand
    {
        internal NewSmileyFaceCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.Smiley);
            // ShapeType and ShapeRendererType both name the smiley face, and the shape class comes
            // from the Basic shapes namespace.
            ShapeType = typeof(SmileyFaceShape);
            ShapeRendererType = ShapeRendererType.SmileyFace;
        }

        public override string Text
        {
            get { return Properties.Resources.NewSmileyFaceCommandText; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.NewSmileyFaceCommandToolTipTitle; }
        }

        protected override string TransactionName
        {
            get { return Properties.Resources.NewSmileyFaceCommandTransactionName; }
        }
    }
}
