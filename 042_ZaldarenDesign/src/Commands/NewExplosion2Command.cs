/*
 * Sets up the shared drawing-shape insertion flow to place the second explosion star shape. It
 * supplies the stock image, the shape type, the renderer kind and the undo transaction name.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.StarsAndBanners;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewExplosion2Command : NewDrawingShapeCommand
{
    #region Constructors

    internal NewExplosion2Command()
    {
        Image = StockResources.GetSharedImage(StockImages.Explosion2Image);
        ShapeType = typeof(Explosion2Shape);
        ShapeRendererType = ShapeRendererType.Explosion2;
    }

    #endregion

    #region Drawing Operation Properties

    public override string Text => Resources.NewExplosion2CommandText;

    /// <summary>
    /// The tooltip title reuses the same resource as the command text.
    /// </summary>
    public override string ToolTipTitle => Resources.NewExplosion2CommandText;

    protected override string TransactionName => Resources.NewExplosion2CommandTransactionName;

    #endregion
}
