/*
 * Line callout with a single leader and no outline on its rectangle. It inherits all drawing and
 * only turns Border off, so the body is filled but not stroked, while the leader is still
 * outlined.
 */
using System;
namespace Zaldaren.Design.Shapes.Simple.Callouts;

using Zaldaren.Runtime.Serialization;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

[Serializable()]
public sealed class LineCallout1NoBorderShapeRenderer : LineCallout1ShapeRenderer
{
    /// <summary>
    /// Element name used as this renderer's XName.
    /// </summary>
    public const string LocalName = "lnCall1NoBorder";

    #region [  PROPERTIES  ]

    protected override XName XName => LocalName;

    /// <summary>
    /// Suppresses the rectangle outline both when painting and in the vector output.
    /// </summary>
    protected internal override bool Border => false;

    #endregion

    #region [  CONSTRUCTORS  ]

    public LineCallout1NoBorderShapeRenderer(IShape shape)
        : base(shape) { }

    public LineCallout1NoBorderShapeRenderer(
        LineCallout1NoBorderShapeRenderer other,
        CopyOptions copyOptions
    )
        : base(other, copyOptions) { }

    public LineCallout1NoBorderShapeRenderer(XElement xelement, IXContext context)
        : base(xelement, context) { }

    /// <summary>
    /// Private because the class is sealed; it is used only for deserialization.
    /// </summary>
    private LineCallout1NoBorderShapeRenderer(
        SerializationInfo info,
        StreamingContext context
    )
        : base(info, context) { }

    #endregion
}
