/*
 * Paints a rounded-rectangle placeholder: the base rounded-rectangle layer computes the paint
 * state, then PlaceholderLayer.GetPaintState adjusts it for the shape taken as an IPlaceholder.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Rectangles;

public sealed class RoundedRectanglePlaceholderLayer : RoundedRectangleShapeLayer
{
    protected override PaintState GetPaintState(
        IImageContext imageContext,
        PaintState pstate)
    {
        PaintState ipstate = base.GetPaintState(imageContext, pstate);
        return PlaceholderLayer.GetPaintState(Shape as IPlaceholder, ipstate);
    }

    public RoundedRectanglePlaceholderLayer(Layers layers, IShape shape) : base(layers, shape)
    {
    }
}
