/*
 * Configures insertion of a plain rectangle; unlike most sibling commands, its constructor sets
 * only the shape class and not a renderer kind. The picture-renderer override sends any picture
 * that carries rounded-corner data to the rounded-corners renderer and leaves all other pictures
 * to the base implementation.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Rectangles;
using Zaldaren.Resources;
using System;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewRectangleCommand : NewDrawingShapeCommand
{
    #region Constructor

    internal NewRectangleCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.IconRectangle);
        ShapeType = typeof(RectangleShape);
    }

    #endregion

    #region Command Implementions

    public override string Text => Resources.NewRectangleCommandText;

    public override string ToolTipTitle => Resources.NewRectangleCommandToolTipTitle;

    protected override string TransactionName => Resources.NewRectangleCommandTransactionName;

    protected override IShapeRenderer? CreateRendererInstanceForPictureShape(Type? rendererType, IShape? picture)
    {
        // If anything creates a rectangular picture, use the Round Corners Renderer

        if (picture?.RoundedCorners != null)
        {
            // The renderer type is resolved from the RoundedCorners kind, and the incoming
            // rendererType is ignored. A null picture fails the null-conditional check and falls
            // through to the base call.
            return ShapeRendererCreator.Create(
                ShapeRendererCreator.TypeFromShapeRendererType(ShapeRendererType.RoundedCorners), picture);
        }

        return base.CreateRendererInstanceForPictureShape(rendererType, picture);
    }

    #endregion
}
