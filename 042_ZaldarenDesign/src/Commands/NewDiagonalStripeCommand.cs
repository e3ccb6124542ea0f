/*
 * Sets up the shared drawing-shape insertion flow to place a diagonal stripe shape. It supplies
 * the stock image, the shape type to create, the renderer kind, the localized labels and the undo
 * transaction name.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewDiagonalStripeCommand : NewDrawingShapeCommand
{
    #region Constructors

    internal NewDiagonalStripeCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.DiagonalStripeImage);
        ShapeType = typeof(DiagonalStripeShape);
        // The base class turns this kind into a renderer type when a gallery Picture or Change
        // action is used.
        ShapeRendererType = ShapeRendererType.DiagonalStripe;
    }

    #endregion

    #region Drawing Operation Properties

    public override string Text => Resources.NewDiagonalStripeCommandText;

    public override string ToolTipTitle => Resources.NewDiagonalStripeCommandToolTipTitle;

    protected override string TransactionName => Resources.NewDiagonalStripeCommandTransactionName;

    #endregion
}
