/*
 * Sets up the shared drawing-shape insertion flow to place a down arrow shape. It supplies the
 * stock image, the shape type to create, the renderer kind, the labels and the undo transaction
 * name.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Arrows;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewDownArrowCommand : NewDrawingShapeCommand
{
    #region Constructors

    internal NewDownArrowCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.DownArrowImage);
        ShapeType = typeof(DownArrowShape);
        // The base class turns this kind into a renderer type for gallery Picture and Change
        // actions on existing shapes.
        ShapeRendererType = ShapeRendererType.DownArrow;
    }

    #endregion

    #region Drawing Operation Properties

    public override string Text => Resources.NewDownArrowCommandText;

    public override string ToolTipTitle => Resources.NewDownArrowCommandToolTipTitle;

    protected override string TransactionName => Resources.NewDownArrowCommandTransactionName;

    #endregion
}
