/*
 * Sets up the shared drawing-shape insertion flow to place a folded corner shape. It supplies the
 * stock image, the shape type to create, the renderer kind, the localized labels and the undo
 * transaction name.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewFoldedCornerCommand : NewDrawingShapeCommand
{
    #region Constructors

    internal NewFoldedCornerCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.FoldedCornerImage);
        ShapeType = typeof(FoldedCornerShape);
        // With this renderer kind, the base class can also apply the folded corner renderer to
        // selected picture shapes.
        ShapeRendererType = ShapeRendererType.FoldedCorner;
    }

    #endregion

    #region Drawing Operation Properties

    public override string Text => Resources.NewFoldedCornerCommandText;

    public override string ToolTipTitle => Resources.NewFoldedCornerCommandToolTipTitle;

    protected override string TransactionName => Resources.NewFoldedCornerCommandTransactionName;

    #endregion
}
