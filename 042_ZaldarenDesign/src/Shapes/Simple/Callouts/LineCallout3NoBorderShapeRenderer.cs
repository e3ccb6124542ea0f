using System;
using System.Xml.Linq;
using System.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// Centers line callout with no border shape.
/// </summary>
/// <seealso cref="LineCallout3ShapeRenderer" />
[Serializable]
public sealed class LineCallout3NoBorderShapeRenderer : LineCallout3ShapeRenderer
{
    /// <summary>
    /// The local name the <see cref="IXContainer"/> uses as a namespace
    /// for its member XElements of this class.
    /// </summary>
    /// <seealso cref="IXContainer.WriteXElement"/>
    public const string LocalName = "lnCall3NoBorder";

    /// <inheritdoc />
    protected override XName XName => LocalName;

    /// <inheritdoc />
    protected internal override bool Border => false;

    /// <inheritdoc />
    public LineCallout3NoBorderShapeRenderer(IShape shape)
        : base(shape)
    {
    }

    /// <inheritdoc />
    public LineCallout3NoBorderShapeRenderer(LineCallout3NoBorderShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    // Used by IXContainer
    /// <inheritdoc />
    public LineCallout3NoBorderShapeRenderer(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
        : base(xelement, context)
    {
    }

    /// <summary>
    /// Sealed class, so the serialization constructor is private. Only Border is overridden, so the
    /// accent bar stays as the base class defines it.
    /// </summary>
    private LineCallout3NoBorderShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
