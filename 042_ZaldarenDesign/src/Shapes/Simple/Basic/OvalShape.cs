/*
 * Defines the oval shape stored under the "oval" element, linking it to the Oval renderer type and
 * OvalShapeLayer and taking its names from resources. Its margin logic either lets the renderer
 * compute margins or drops them for text centred both ways. The class and its layer are not
 * sealed, and the serialization constructor is protected so that derived types can chain to it.
 */
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public class OvalShape : DrawingShape
{
    public const string LocalName = "oval";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        name = DefaultTypeName;
    }


    public OvalShape()
    {
    }

    public OvalShape(OvalShape other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    public OvalShape(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    protected OvalShape(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    protected override IMargins GetDefaultMargins()
    {
        return new Margins(15, 15, 0, 0);
    }


    /// <summary>
    /// Base margins are computed first. In Renderer mode the renderer reshapes them from the
    /// bounds. Otherwise, text centred both horizontally and vertically gets
    /// Zaldaren.Margins.Empty, and any other alignment keeps the base margins.
    /// </summary>
    public override IMargins GetMargins(RectangleF bounds)
    {
        IMargins margins = base.GetMargins(bounds);

        if (MarginCalculationType == MarginCalculationType.Renderer)
        {
            margins = Renderer.GetMargins(bounds, margins);
        }
        else if (HorizontalAlign == HorizontalAlign.Center && VerticalAlign == VerticalAlign.Middle)
        {
            return Zaldaren.Margins.Empty;
        }

        return margins;
    }

    protected override StockImages TimeLayerIconType => StockImages.OvalShape;

    protected override Type LayerType => typeof(OvalShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.Oval;

    public override string PluralTriggerDescription => Properties.Resources.TheOvals;

    protected override string DefaultTypeName => Properties.Resources.Oval;
}

public class OvalShapeLayer(Layers layers, IShape shape) : DrawingShapeLayer(layers, shape);
