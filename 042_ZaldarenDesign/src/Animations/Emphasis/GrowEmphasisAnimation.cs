/*
 * Grow emphasis animation that sets only the reported EmphasisType and the growEmphasisAnimation
 * XML element name. Each constructor passes straight to EmphasisAnimation, which owns every stored
 * value and gives newly created instances their 750 ms default duration.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.DataModel.Animations.Emphasis;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Animations.Emphasis;

[Serializable]
internal sealed class GrowEmphasisAnimation : EmphasisAnimation
{
    public const string LocalName = "growEmphasisAnimation";

    public override ShapeEmphasisAnimation EmphasisType => ShapeEmphasisAnimation.Grow;

    protected override XName XName => LocalName;

    public GrowEmphasisAnimation()
    {
    }

    public GrowEmphasisAnimation(GrowEmphasisAnimation other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public GrowEmphasisAnimation(XElement element, IXContext context)
        : base(element, context)
    {
    }

    public GrowEmphasisAnimation(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
