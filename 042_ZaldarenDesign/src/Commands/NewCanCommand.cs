/*
 * Sets up the shared drawing-shape insertion flow to place a can shape. The constructor picks the
 * stock image, the shape type and the renderer kind, and the overrides give the localized labels
 * and the undo transaction name.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewCanCommand : NewDrawingShapeCommand
{
    #region Constructors

    internal NewCanCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.CanImage);
        ShapeType = typeof(CanShape);
        // Because a renderer kind is set, the base class can also apply the can renderer to
        // selected picture shapes.
        ShapeRendererType = ShapeRendererType.Can;
    }

    #endregion

    #region Drawing Operation Properties

    public override string Text => Resources.NewCanCommandText;

    public override string ToolTipTitle => Resources.NewCanCommandToolTipTitle;

    protected override string TransactionName => Resources.NewCanCommandTransactionName;

    #endregion
}
