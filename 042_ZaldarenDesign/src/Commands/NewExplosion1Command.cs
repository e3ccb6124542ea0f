/*
 * Sets up the shared drawing-shape insertion flow to place the first explosion star shape. It
 * supplies the stock image, the shape type, the renderer kind and the undo transaction name.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.StarsAndBanners;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewExplosion1Command : NewDrawingShapeCommand
{
    #region Constructors

    internal NewExplosion1Command()
    {
        Image = StockResources.GetSharedImage(StockImages.Explosion1Image);
        ShapeType = typeof(Explosion1Shape);
        ShapeRendererType = ShapeRendererType.Explosion1;
    }

    #endregion

    #region Drawing Operation Properties

    public override string Text => Resources.NewExplosion1CommandText;

    /// <summary>
    /// The tooltip title reuses the same resource as the command text.
    /// </summary>
    public override string ToolTipTitle => Resources.NewExplosion1CommandText;

    protected override string TransactionName => Resources.NewExplosion1CommandTransactionName;

    #endregion
}
