using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Lines;

/// <summary>
/// A straight line from the top-left to the bottom-right corner of its bounds. The arrows, the
/// line placeholder and the motion paths derive from it.
/// </summary>
[Serializable]
public class LineShape : LineBaseShape, ILineShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved lines are matched by it.
    /// </summary>
    public const string LocalName = "line";

    protected override XName XName => LocalName;

    public LineShape()
    {
    }

    public LineShape(LineShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public LineShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    protected LineShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    /// <summary>
    /// A straight line is always a line.
    /// </summary>
    public virtual bool IsLine => true;

    protected override StockImages TimeLayerIconType => StockImages.LineShape;

    protected override Type LayerType => typeof(LineShapeLayer);
}
