/*
 * Sets up the shared drawing-shape insertion flow to place a double arrow line shape. It supplies
 * the stock image, the shape type, the labels and the undo transaction name.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Lines;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewDoubleArrowCommand : NewDrawingShapeCommand
{
    #region Constructors

    internal NewDoubleArrowCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.DoubleArrowImage);
        // ShapeRendererType is left unassigned here, so its default value decides RendererType for
        // gallery Picture and Change actions.
        ShapeType = typeof(DoubleArrowShape);
    }

    #endregion

    #region Drawing Operation Properties

    public override string Text => Resources.NewDoubleArrowCommandText;

    public override string ToolTipTitle => Resources.NewDoubleArrowCommandToolTipTitle;

    protected override string TransactionName => Resources.NewDoubleArrowCommandTransactionName;

    #endregion
}
