/*
 * Defines the shape stored under the "corner" element, built on the frame shape base. It links to
 * the L renderer type, to LShapeLayer as its layer type and to resource strings for its display
 * names. Instances come from four constructors: new, copied with options, read from XML with a
 * context, or restored by runtime serialization.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class LShape : FrameBaseShape
{
    public const string LocalName = "corner";

    protected override XName XName => LocalName;

    /// <summary>
    /// The name is assigned after base initialization, so the shape ends up with the resource type
    /// name.
    /// </summary>
    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        name = DefaultTypeName;
    }


    public LShape()
    {
    }

    public LShape(LShape other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    public LShape(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    private LShape(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }


    protected override StockImages TimeLayerIconType => StockImages.LShape;

    protected override Type LayerType => typeof(LShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.L;

    public override string PluralTriggerDescription => Properties.Resources.TheLShapes;

    protected override string DefaultTypeName => Properties.Resources.LShape;
}

public sealed class LShapeLayer(Layers layers, IShape shape) : FrameBaseShapeLayer(layers, shape);
