/*
 * Line callout with a single leader and a vertical accent bar, but no outline on the rectangle. It
 * inherits all drawing and only switches Border off, keeping AccentBar on.
 */
using System;
namespace Zaldaren.Design.Shapes.Simple.Callouts;

using Zaldaren.Runtime.Serialization;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

[Serializable()]
public sealed class LineCallout1AccentBarShapeRenderer
    : LineCallout1BorderAndAccentBarShapeRenderer
{
    /// <summary>
    /// Element name used as this renderer's XName.
    /// </summary>
    public const string LocalName = "lnCall1AccentBar";

    #region [  PROPERTIES  ]

    protected override XName XName => LocalName;

    /// <summary>
    /// With Border false, the base painter skips OutlinePath on the rectangle and clears the line
    /// style around it in vector output.
    /// </summary>
    protected internal override bool Border => false;

    /// <summary>
    /// Restates the inherited true value, so the accent bar line is drawn at the tip's X.
    /// </summary>
    protected internal override bool AccentBar => true;

    #endregion

    #region [  CONSTRUCTORS  ]

    public LineCallout1AccentBarShapeRenderer(IShape shape)
        : base(shape) { }

    public LineCallout1AccentBarShapeRenderer(
        LineCallout1AccentBarShapeRenderer other,
        CopyOptions copyOptions
    )
        : base(other, copyOptions) { }

    public LineCallout1AccentBarShapeRenderer(XElement xelement, IXContext context)
        : base(xelement, context) { }

    /// <summary>
    /// Private because the class is sealed; it is used only for deserialization.
    /// </summary>
    private LineCallout1AccentBarShapeRenderer(
        SerializationInfo info,
        StreamingContext context
    )
        : base(info, context) { }

    #endregion
}
