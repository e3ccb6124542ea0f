/*
 * Sets up the shared drawing-shape insertion flow to place a diamond shape. It supplies the stock
 * image, the shape type, the renderer kind, the labels and the undo transaction name.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewDiamondCommand : NewDrawingShapeCommand
{
    #region Constructors

    internal NewDiamondCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.DiamondImage);
        ShapeType = typeof(DiamondShape);
        // This renderer kind also lets the base class give selected picture shapes the diamond
        // renderer.
        ShapeRendererType = ShapeRendererType.Diamond;
    }

    #endregion

    #region Drawing Operation Properties

    public override string Text => Resources.NewDiamondCommandText;

    public override string ToolTipTitle => Resources.NewDiamondCommandToolTipTitle;

    protected override string TransactionName => Resources.NewDiamondCommandTransactionName;

    #endregion
}
