/*
 * Abstract layer base that just passes its layers and shape on to ShapeLayer.
 */
#region Namespaces

using Zaldaren.Drawing.Imaging;
using ElbeLia.Properties;
using static Zaldaren.StringExtensions;
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Design.Shapes;

#endregion

namespace ElbeLia.Shapes;

public abstract class exShapeLayerBase : ShapeLayer
{
    protected exShapeLayerBase(Layers layers, IShape shape) 
        : base(layers, shape)
    {
    }
}
