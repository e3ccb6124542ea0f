/*
 * Line callout with a single leader that draws both the rectangle outline and a vertical accent
 * bar. It only switches AccentBar on and leaves Border at its inherited value. The class is not
 * sealed, so the accent-only variant derives from it.
 */
using System;
namespace Zaldaren.Design.Shapes.Simple.Callouts;

using Zaldaren.Runtime.Serialization;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

[Serializable()]
public class LineCallout1BorderAndAccentBarShapeRenderer : LineCallout1ShapeRenderer
{
    /// <summary>
    /// Element name used as this renderer's XName.
    /// </summary>
    public const string LocalName = "lnCall1BorderAccent";

    #region [  PROPERTIES  ]

    protected override XName XName => LocalName;

    /// <summary>
    /// Makes the base painter add a line from the top to the bottom of the rectangle at the tip's X
    /// before the leader.
    /// </summary>
    protected internal override bool AccentBar => true;

    #endregion

    #region [  CONSTRUCTORS  ]

    public LineCallout1BorderAndAccentBarShapeRenderer(IShape shape)
        : base(shape) { }

    public LineCallout1BorderAndAccentBarShapeRenderer(
        LineCallout1BorderAndAccentBarShapeRenderer other,
        CopyOptions copyOptions
    )
        : base(other, copyOptions) { }

    public LineCallout1BorderAndAccentBarShapeRenderer(
        XElement xelement,
        IXContext context
    )
        : base(xelement, context) { }

    /// <summary>
    /// Protected rather than private so the derived accent-bar renderer can chain to it when
    /// deserializing.
    /// </summary>
    protected LineCallout1BorderAndAccentBarShapeRenderer(
        SerializationInfo info,
        StreamingContext context
    )
        : base(info, context) { }

    #endregion
}
