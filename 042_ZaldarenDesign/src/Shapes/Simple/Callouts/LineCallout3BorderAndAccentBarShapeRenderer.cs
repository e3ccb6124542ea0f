using System;
using System.Xml.Linq;
using System.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// Centers line callout with border and accent bar shape.
/// </summary>
/// <seealso cref="LineCallout3ShapeRenderer" />
[Serializable]
public class LineCallout3BorderAndAccentBarShapeRenderer : LineCallout3ShapeRenderer
{
    /// <summary>
    /// The local name the <see cref="IXContainer"/> uses as a namespace
    /// for its member XElements of this class.
    /// </summary>
    /// <seealso cref="IXContainer.WriteXElement"/>
    public const string LocalName = "lnCall3BorderAccent";

    /// <inheritdoc />
    protected override XName XName => LocalName;

    /// <inheritdoc />
    protected internal override bool AccentBar => true;

    /// <inheritdoc />
    public LineCallout3BorderAndAccentBarShapeRenderer(IShape shape)
        : base(shape)
    {
    }

    /// <inheritdoc />
    public LineCallout3BorderAndAccentBarShapeRenderer(LineCallout3BorderAndAccentBarShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    // Used by IXContainer
    /// <inheritdoc />
    public LineCallout3BorderAndAccentBarShapeRenderer(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
        : base(xelement, context)
    {
    }

    /// <inheritdoc />
    protected LineCallout3BorderAndAccentBarShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
