/*
 * Configures insertion of a rounded rectangle with the RoundedRectangle renderer kind. Its
 * picture-renderer override sends any picture that carries rounded-corner data to the separate
 * rounded-corners renderer and leaves all other pictures to the base implementation, following the
 * same rule as the plain rectangle command.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Rectangles;
using Zaldaren.Resources;
using System;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewRoundedRectangleCommand : NewDrawingShapeCommand
{
    #region Constructor

    internal NewRoundedRectangleCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.IconRoundedRectangle);
        ShapeType = typeof(RoundedRectangleShape);
        ShapeRendererType = ShapeRendererType.RoundedRectangle;
    }

    #endregion

    #region Command Implementions

    public override string Text => Resources.NewRoundedRectangleCommandText;

    public override string ToolTipTitle => Resources.NewRoundedRectangleCommandToolTipTitle;

    protected override string TransactionName => Resources.NewRoundedRectangleCommandTransactionName;

    protected override IShapeRenderer? CreateRendererInstanceForPictureShape(Type? rendererType, IShape? picture)
    {
        // If anything creates a rectangular picture, use the Round Corners Renderer
        if (picture?.RoundedCorners != null)
        {
            // The renderer type is resolved from the RoundedCorners kind, not from rendererType or
            // this command's RoundedRectangle kind. A null picture fails the null-conditional
            // check and reaches the base call.
            return ShapeRendererCreator.Create(
                ShapeRendererCreator.TypeFromShapeRendererType(ShapeRendererType.RoundedCorners), picture);
        }

        return base.CreateRendererInstanceForPictureShape(rendererType, picture);
    }
    #endregion
}
