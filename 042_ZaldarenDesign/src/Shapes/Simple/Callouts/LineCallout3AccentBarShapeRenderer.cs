using System;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// Centers line callout with accent bar and no border shape.
/// </summary>
/// <seealso cref="LineCallout3BorderAndAccentBarShapeRenderer" />
[Serializable]
public sealed class LineCallout3AccentBarShapeRenderer
    : LineCallout3BorderAndAccentBarShapeRenderer
{
    /// <summary>
    /// The local name the <see cref="IXContainer"/> uses as a namespace
    /// for its member XElements of this class.
    /// </summary>
    /// <seealso cref="IXContainer.WriteXElement"/>
    public const string LocalName = "lnCall3Accent";

    /// <inheritdoc />
    protected override XName XName => LocalName;

    /// <inheritdoc />
    protected internal override bool Border => false;

    /// <inheritdoc />
    public LineCallout3AccentBarShapeRenderer(IShape shape)
        : base(shape)
    {

    }

    /// <inheritdoc />
    public LineCallout3AccentBarShapeRenderer(LineCallout3AccentBarShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    // Used by IXContainer
    /// <inheritdoc />
    public LineCallout3AccentBarShapeRenderer(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
        : base(xelement, context)
    {
    }

    /// <summary>
    /// Sealed class, so the serialization constructor is private. It inherits AccentBar true from
    /// its base while overriding Border to false, giving a filled box with a bar and no outline.
    /// </summary>
    private LineCallout3AccentBarShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

}
