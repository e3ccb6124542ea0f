/*
 * Two-segment line callout with an accent bar but no rectangle outline. It only overrides Border
 * to false; the accent bar setting and all drawing come from
 * LineCallout2BorderAndAccentBarShapeRenderer.
 */
using System;
namespace Zaldaren.Design.Shapes.Simple.Callouts;

using Zaldaren.Runtime.Serialization;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

[Serializable()]
public sealed class LineCallout2AccentBarShapeRenderer
    : LineCallout2BorderAndAccentBarShapeRenderer
{
    /// <summary>
    /// Element name used as this renderer's XName.
    /// </summary>
    public const string LocalName = "lnCall2Accent";

    #region [  PROPERTIES  ]

    protected override XName XName => LocalName;

    /// <summary>
    /// Turns off the rectangle outline that the parent renderer would otherwise draw.
    /// </summary>
    protected internal override bool Border => false;

    #endregion

    #region [  CONSTRUCTORS  ]

    public LineCallout2AccentBarShapeRenderer(IShape shape)
        : base(shape) { }

    public LineCallout2AccentBarShapeRenderer(
        LineCallout2AccentBarShapeRenderer other,
        CopyOptions copyOptions
    )
        : base(other, copyOptions) { }

    public LineCallout2AccentBarShapeRenderer(XElement xelement, IXContext context)
        : base(xelement, context) { }

    /// <summary>
    /// Private because the class is sealed; it is used only for deserialization.
    /// </summary>
    private LineCallout2AccentBarShapeRenderer(
        SerializationInfo info,
        StreamingContext context
    )
        : base(info, context) { }

    #endregion
}
