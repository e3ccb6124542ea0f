/*
 * Adds no behavior to WebObjectLayer; its constructor passes the layer collection and shape to the
 * base.
 */
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;

namespace ElbeLia.Shapes
{
    public sealed class EngageWebObjectLayer : WebObjectLayer
    {
        public EngageWebObjectLayer(Layers layers, IShape shape) : base(layers, shape)
        {
        }
    }
}
