/*
 * Configures the command that inserts a pie shape. The internal constructor sets the inherited
 * Image, ShapeType and ShapeRendererType properties of NewDrawingShapeCommand to the pie values,
 * and the three overrides return the display text, tooltip title and undo transaction name from
 * the design resources.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewPieCommand : NewDrawingShapeCommand
{
        #region Constructor

        internal NewPieCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.IconPie);
            ShapeType = typeof(PieShape);
            ShapeRendererType = ShapeRendererType.Pie;
        }

        #endregion

        #region Command Implementions

        public override string Text => Resources.NewPieCommandText;

        public override string ToolTipTitle => Resources.NewPieCommandToolTipTitle;

        protected override string TransactionName => Resources.NewPieCommandTransactionName;
    #endregion
    
}
