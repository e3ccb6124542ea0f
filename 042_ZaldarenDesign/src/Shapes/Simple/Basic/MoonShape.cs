/*
 * Defines the crescent shape stored under the "moon" element. It pairs the Moon renderer type with
 * MoonShapeLayer and takes its names from resources. It can be created new, copied, read from XML
 * or restored by runtime serialization.
 */
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class MoonShape : DrawingShape
{
    public const string LocalName = "moon";

    protected override XName XName => LocalName;

    /// <summary>
    /// Base initialization runs first, and then the name is set to the resource type name.
    /// </summary>
    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        name = DefaultTypeName;
    }


    public MoonShape()
    {
    }

    public MoonShape(MoonShape other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    public MoonShape(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    private MoonShape(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    /// <summary>
    /// New moons start 49 wide by 97 tall, a narrow upright box.
    /// </summary>
    public override Size DefaultSize => new(49, 97);

    protected override StockImages TimeLayerIconType => StockImages.MoonShape;

    public override ShapeGroup ShapeGroup => ShapeGroup.Shape;

    public override string PluralTriggerDescription => Properties.Resources.TheMoons;

    protected override string DefaultTypeName => Properties.Resources.Moon;

    protected override Type LayerType => typeof(MoonShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.Moon;
}

public sealed class MoonShapeLayer(Layers layers, IShape shape) : DrawingShapeLayer(layers, shape);
