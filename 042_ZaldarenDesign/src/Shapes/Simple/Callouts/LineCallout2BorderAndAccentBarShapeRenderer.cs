using System;
using System.Xml.Linq;
using System.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// Centers line callout with border and accent bar shape.
/// </summary>
/// <seealso cref="LineCallout2ShapeRenderer" />
[Serializable]
public class LineCallout2BorderAndAccentBarShapeRenderer : LineCallout2ShapeRenderer
{
    /// <summary>
    /// The local name the <see cref="IXContainer"/> uses as a namespace
    /// for its member XElements of this class.
    /// </summary>
    /// <seealso cref="IXContainer.WriteXElement"/>
    public const string LocalName = "lnCall2BorderAccent";

    /// <inheritdoc />
    protected override XName XName => LocalName;

    /// <inheritdoc />
    protected internal override bool AccentBar => true;

    /// <inheritdoc />
    public LineCallout2BorderAndAccentBarShapeRenderer(IShape shape)
        : base(shape)
    {
    }

    /// <inheritdoc />
    public LineCallout2BorderAndAccentBarShapeRenderer(LineCallout2BorderAndAccentBarShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    // Used by IXContainer
    /// <inheritdoc />
    public LineCallout2BorderAndAccentBarShapeRenderer(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
        : base(xelement, context)
    {
    }

    /// <inheritdoc />
    protected LineCallout2BorderAndAccentBarShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
