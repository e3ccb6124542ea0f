/*
 * Layer type for smiley-face shapes, adding nothing to DrawingShapeLayer.
 */
using Zaldaren.Drawing.Imaging;
namespace Zaldaren.Design.Shapes.Simple.Basic;

public sealed class SmileyFaceShapeLayer : DrawingShapeLayer
{
    public SmileyFaceShapeLayer(Layers layers, IShape shape)
        : base(layers, shape) { }
}
