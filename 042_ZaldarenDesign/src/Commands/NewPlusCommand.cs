/*
 * Configures the command that inserts a plus equation shape. The internal constructor sets the
 * inherited image, the PlusShape class and the Plus renderer kind, and the overrides return the
 * display text, tooltip title and undo transaction name from the design resources.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Equation;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewPlusCommand : NewDrawingShapeCommand
{
    #region Constructor

    internal NewPlusCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.IconPlus);
        ShapeType = typeof(PlusShape);
        ShapeRendererType = ShapeRendererType.Plus;
    }

    #endregion

    #region Command Implementions

    public override string Text => Resources.NewPlusCommandText;

    public override string ToolTipTitle => Resources.NewPlusCommandToolTipTitle;

    protected override string TransactionName => Resources.NewPlusCommandTransactionName;

    #endregion
}
