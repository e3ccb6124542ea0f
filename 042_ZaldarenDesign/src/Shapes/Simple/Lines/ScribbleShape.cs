using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Lines;

/// <summary>
/// A freeform drawn as a hand-drawn stroke.
/// </summary>
[Serializable]
public sealed class ScribbleShape : FreeformShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved scribbles are matched by it.
    /// </summary>
    public new const string LocalName = "scribble";

    protected override XName XName => LocalName;

    public ScribbleShape()
    {
    }

    public ScribbleShape(ScribbleShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public ScribbleShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private ScribbleShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override string DefaultTypeName => Properties.Resources.Scribble;

    public override string PluralTriggerDescription => Properties.Resources.TheScribbles;

    protected override StockImages TimeLayerIconType => StockImages.ScribbleShape;

    protected override Type LayerType => typeof(ScribbleShapeLayer);
}
