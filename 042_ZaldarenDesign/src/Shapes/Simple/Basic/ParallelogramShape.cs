/*
 * Defines the parallelogram shape stored under the "parallelogram" element, linking it to the
 * Parallelogram renderer type, ParallelogramShapeLayer as its layer type and resource strings for
 * its names. It can be created new, copied with options, read from XML or restored by runtime
 * serialization, and it reports ShapeGroup.Shape.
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
public sealed class ParallelogramShape : DrawingShape
{
    public const string LocalName = "parallelogram";

    protected override XName XName => LocalName;

    /// <summary>
    /// Base initialization runs first, and then the name is set to the resource type name.
    /// </summary>
    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        name = DefaultTypeName;
    }


    public ParallelogramShape()
    {
    }

    public ParallelogramShape(ParallelogramShape other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    public ParallelogramShape(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    private ParallelogramShape(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    /// <summary>
    /// New parallelograms start 130 wide by 100 tall, wider than they are tall.
    /// </summary>
    public override Size DefaultSize => new(130, 100);

    protected override StockImages TimeLayerIconType => StockImages.ParallelogramShape;

    public override ShapeGroup ShapeGroup => ShapeGroup.Shape;

    public override string PluralTriggerDescription => Properties.Resources.TheParallelograms;

    protected override string DefaultTypeName => Properties.Resources.Parallelogram;

    protected override Type LayerType => typeof(ParallelogramShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.Parallelogram;
}

public sealed class ParallelogramShapeLayer(Layers layers, IShape shape) : DrawingShapeLayer(layers, shape);
