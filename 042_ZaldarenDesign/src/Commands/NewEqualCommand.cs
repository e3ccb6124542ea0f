/*
 * Sets up the shared drawing-shape insertion flow to place an equals sign from the equation
 * shapes. It supplies the stock image, the shape type, the renderer kind, the labels and the undo
 * transaction name.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Equation;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewEqualCommand : NewDrawingShapeCommand
{
    #region Constructors

    internal NewEqualCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.EqualImage);
        ShapeType = typeof(EqualShape);
        // The base class maps this kind to a renderer type for gallery Picture and Change actions.
        ShapeRendererType = ShapeRendererType.Equal;
    }

    #endregion

    #region Drawing Operation Properties

    public override string Text => Resources.NewEqualCommandText;

    public override string ToolTipTitle => Resources.NewEqualCommandToolTipTitle;

    protected override string TransactionName => Resources.NewEqualCommandTransactionName;

    #endregion
}
