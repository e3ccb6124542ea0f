using System;
using System.Xml.Linq;
using System.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// Centers line callout with no border shape.
/// </summary>
/// <seealso cref="LineCallout2ShapeRenderer" />
[Serializable]
public sealed class LineCallout2NoBorderShapeRenderer
    : LineCallout2ShapeRenderer
{
    /// <summary>
    /// The local name the <see cref="IXContainer"/> uses as a namespace
    /// for its member XElements of this class.
    /// </summary>
    /// <seealso cref="IXContainer.WriteXElement"/>
    public const string LocalName = "lnCall2NoBorder";

    /// <inheritdoc />
    protected override XName XName => LocalName;

    /// <inheritdoc />
    protected internal override bool Border => false;

    /// <inheritdoc />
    public LineCallout2NoBorderShapeRenderer(IShape shape)
        : base(shape)
    {
    }

    /// <inheritdoc />
    public LineCallout2NoBorderShapeRenderer(LineCallout2NoBorderShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    // Used by IXContainer
    /// <inheritdoc />
    public LineCallout2NoBorderShapeRenderer(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
        : base(xelement, context)
    {
    }

    /// <summary>
    /// Sealed class, so the serialization constructor is private; the runtime still reaches it by
    /// reflection. Border is forced false here, so the rectangle is filled but never outlined,
    /// while the fold line is still stroked.
    /// </summary>
    private LineCallout2NoBorderShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
