/*
 * Paints a button placeholder by adjusting the button's paint state through PlaceholderLayer, then
 * drawing the placeholder indicator along the shape's outline.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Buttons;

public sealed class ButtonPlaceholderLayer : ButtonShapeLayer {
    protected override PaintState GetPaintState(IImageContext imageContext, PaintState pstate) {

        PaintState result =
            base.GetPaintState(imageContext, pstate);

        return
            PlaceholderLayer.GetPaintState(Shape as IPlaceholder, result);
    }

    public ButtonPlaceholderLayer(Layers layers, IShape shape)
        : base(layers, shape) { }


    protected override void OnPaintAppearance(PaintLayerEventArgs e) {
        base.OnPaintAppearance(e);

        // The path is null when the shape has no renderer, and using disposes it after painting.
        using (var path = Shape.Renderer?.GetPath()) {
            PlaceholderLayer.PaintPlaceholderIndicator(e, path);
        }
    }
}
