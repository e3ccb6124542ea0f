/*
 * Configures the command that inserts a pentagon arrow shape. The internal constructor sets the
 * inherited Image, ShapeType and ShapeRendererType properties of NewDrawingShapeCommand, and the
 * three overrides return the display text, tooltip title and undo transaction name taken from the
 * design resources.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Arrows;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewPentagonArrowCommand : NewDrawingShapeCommand
{
    #region Constructor

    internal NewPentagonArrowCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.IconPentagonArrow);
        ShapeType = typeof(PentagonArrowShape);
        ShapeRendererType = ShapeRendererType.PentagonArrow;
    }

    #endregion

    #region Command Implementions

    public override string Text => Resources.NewPentagonArrowCommandText;

    public override string ToolTipTitle => Resources.NewPentagonArrowCommandToolTipTitle;

    protected override string TransactionName => Resources.NewPentagonArrowCommandTransactionName;

    #endregion
}
