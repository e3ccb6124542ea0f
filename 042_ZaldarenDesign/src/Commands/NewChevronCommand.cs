/*
 * Sets up the shared drawing-shape insertion flow to place a chevron arrow shape. It supplies the
 * stock image, the shape type, the renderer kind, the labels and the undo transaction name.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Arrows;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewChevronCommand : NewDrawingShapeCommand
{
    #region Constructors

    internal NewChevronCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.ChevronImage);
        ShapeType = typeof(ChevronShape);
        // This renderer kind is what the base class uses when a gallery Picture or Change action
        // targets existing shapes.
        ShapeRendererType = ShapeRendererType.Chevron;
    }

    #endregion

    #region Drawing Operation Properties

    public override string Text => Resources.NewChevronCommandText;

    public override string ToolTipTitle => Resources.Chevron;

    protected override string TransactionName => Resources.NewChevronCommandTransactionName;

    #endregion
}
