/*
 * Configures the command that inserts an oval. The internal constructor sets the inherited image,
 * the OvalShape class and the Oval renderer kind, and the overrides return the display text,
 * tooltip title and undo transaction name from the design resources.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewOvalCommand : NewDrawingShapeCommand
{
    #region Constructor

    internal NewOvalCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.IconOval);
        ShapeType = typeof(OvalShape);
        ShapeRendererType = ShapeRendererType.Oval;
    }

    #endregion

    #region Command Implementions

    public override string Text => Resources.NewOvalCommandText;

    public override string ToolTipTitle => Resources.NewOvalCommandToolTipTitle;

    protected override string TransactionName => Resources.NewOvalCommandTransactionName;

    #endregion
}
