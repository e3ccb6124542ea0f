/*
 * Configures the command that inserts a right arrow shape. The internal constructor sets the
 * inherited Image, ShapeType and ShapeRendererType properties of NewDrawingShapeCommand, and the
 * three overrides return the display text, tooltip title and undo transaction name from the design
 * resources.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Arrows;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewRightArrowCommand : NewDrawingShapeCommand
{
    #region Constructor

    internal NewRightArrowCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.IconRightArrow);
        ShapeType = typeof(RightArrowShape);
        ShapeRendererType = ShapeRendererType.RightArrow;
    }

    #endregion

    #region Command Implementions

    public override string Text => Resources.NewRightArrowCommandText;

    public override string ToolTipTitle => Resources.NewRightArrowCommandToolTipTitle;

    protected override string TransactionName => Resources.NewRightArrowCommandTransactionName;


    #endregion
}
