/*
 * Configures the command that inserts a right triangle. The internal constructor sets the
 * inherited Image, ShapeType and ShapeRendererType properties of NewDrawingShapeCommand to the
 * right-triangle values, and the three overrides return the display text, tooltip title and undo
 * transaction name, each read from the design resources.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewRightTriangleCommand : NewDrawingShapeCommand
{
        #region Constructor

        internal NewRightTriangleCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.IconRightTriangle);
            ShapeType = typeof(RightTriangleShape);
            ShapeRendererType = ShapeRendererType.RightTriangle;
        }

        #endregion

        #region Command Implementions

        public override string Text => Resources.NewRightTriangleCommandText;

        public override string ToolTipTitle => Resources.NewRightTriangleCommandToolTipTitle;

        protected override string TransactionName => Resources.NewRightTriangleCommandTransactionName;
    #endregion
    
}
