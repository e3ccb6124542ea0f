/*
 * Sets up the shared drawing-shape insertion flow to place a check mark shape. It supplies the
 * stock image, the shape type to create, the renderer kind, the localized labels and the undo
 * transaction name.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewCheckMarkShapeCommand : NewDrawingShapeCommand
{
    #region Constructors

    internal NewCheckMarkShapeCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.CheckImage);
        ShapeType = typeof(CheckMarkShape);
        // With this renderer kind set, the base class can also apply the check mark renderer to
        // selected picture shapes.
        ShapeRendererType = ShapeRendererType.CheckMark;
    }

    #endregion

    #region Drawing Operation Properties

    public override string Text => Resources.NewCheckMarkShapeCommandText;

    public override string ToolTipTitle => Resources.Checkmark;

    protected override string TransactionName => Resources.NewCheckMarkShapeCommandTransactionName;

    #endregion
}
