using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Lines;

/// <summary>
/// A freeform drawn as a smooth curve through its points.
/// </summary>
[Serializable]
public sealed class CurveShape : FreeformShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved curves are matched by it.
    /// </summary>
    public new const string LocalName = "curve";

    protected override XName XName => LocalName;

    public CurveShape()
    {
    }

    public CurveShape(CurveShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public CurveShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private CurveShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override string DefaultTypeName => Properties.Resources.Curve;

    public override string PluralTriggerDescription => Properties.Resources.TheCurves;

    protected override StockImages TimeLayerIconType => StockImages.CurveShape;

    protected override Type LayerType => typeof(CurveShapeLayer);
}
