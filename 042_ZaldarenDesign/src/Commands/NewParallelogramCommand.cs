/*
 * Configures the command that inserts a parallelogram. The internal constructor sets the inherited
 * Image, ShapeType and ShapeRendererType properties of NewDrawingShapeCommand to the parallelogram
 * values, and the three overrides return the display text, tooltip title and undo transaction name
 * from the design resources.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewParallelogramCommand : NewDrawingShapeCommand
{
    #region Constructor

    internal NewParallelogramCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.IconParallelogram);
        ShapeType = typeof(ParallelogramShape);
        ShapeRendererType = ShapeRendererType.Parallelogram;
    }
    #endregion

    #region Command Implementions

    public override string Text => Resources.NewParallelogramCommandText;

    public override string ToolTipTitle => Resources.NewParallelogramCommandToolTipTitle;

    protected override string TransactionName => Resources.NewParallelogramCommandTransactionName;

    #endregion
}
