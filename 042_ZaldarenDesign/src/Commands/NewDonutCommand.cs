/*
 * Sets up the shared drawing-shape insertion flow to place a donut shape. The constructor picks
 * the stock image, the shape type and the renderer kind, and the overrides name the labels and the
 * undo transaction.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewDonutCommand : NewDrawingShapeCommand
{
    #region Constructors

    internal NewDonutCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.DonutImage);
        ShapeType = typeof(DonutShape);
        // With this renderer kind, the base class can also apply the donut renderer to selected
        // picture shapes.
        ShapeRendererType = ShapeRendererType.Donut;
    }

    #endregion

    #region Drawing Operation Properties

    public override string Text => Resources.NewDonutCommandText;

    public override string ToolTipTitle => Resources.NewDonutCommandToolTipTitle;

    protected override string TransactionName => Resources.NewDonutCommandTransactionName;

    #endregion
}
