/*
 * Sets up the shared drawing-shape insertion flow to place a division sign from the equation
 * shapes. It supplies the stock image, the shape type, the renderer kind, the labels and the undo
 * transaction name.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Equation;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewDivisionCommand : NewDrawingShapeCommand
{
    #region Constructors

    internal NewDivisionCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.DivisionImage);
        ShapeType = typeof(DivisionShape);
        // The base class maps this kind to a renderer type for gallery Picture and Change actions.
        ShapeRendererType = ShapeRendererType.Division;
    }

    #endregion

    #region Drawing Operation Properties

    public override string Text => Resources.NewDivisionCommandText;

    public override string ToolTipTitle => Resources.NewDivisionCommandToolTipTitle;

    protected override string TransactionName => Resources.NewDivisionCommandTransactionName;

    #endregion
}
