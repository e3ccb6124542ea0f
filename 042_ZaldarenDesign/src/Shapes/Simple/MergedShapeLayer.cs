/*
 * Layer type for merged shapes that only passes the layers collection and shape to
 * DrawingShapeLayer.
 */
using System.Drawing.Drawing2D;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Model;

namespace Zaldaren.Design.Shapes.Simple;

public sealed class MergedShapeLayer : DrawingShapeLayer
{
    public MergedShapeLayer(Layers layers, IShape shape)
        : base(layers, shape)
    {

    }
}
