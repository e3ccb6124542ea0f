/*
 * Models the arc shape. The shape is written to XML under the element name "arc". Initialize gives
 * it its resource-based display name. Its default look is no fill with a one-unit solid line in
 * the theme's first accent color. LayerType and ShapeRendererType point the framework at
 * ArcShapeLayer and the Arc renderer, which do the timeline display and drawing. Through
 * ILineShape it reports that it is not a line.
 */
using Zaldaren;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
using MessagePack;
using Microsoft.VisualStudio.Threading;
using Newtonsoft.Json.Linq;
using System;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class ArcShape : DrawingShape, ILineShape
{
    public const string LocalName = "arc";

    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        // Assigned after base initialization, so the resource type name is the one in effect when
        // Initialize returns.
        name = DefaultTypeName;
    }

    public ArcShape()
    {
    }

    public ArcShape(ArcShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public ArcShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    protected override XName XName
    {
        get { return LocalName; }
    }

    /// <summary>
    /// Returns false for every shape state, so arc shapes are never treated as EMF-vectored.
    /// </summary>
    protected override bool EmfVectored(IShapeStateInfo shapeState)
    {
        return false;
    }

    /// <summary>
    /// Because FillType is None, only the stroke shows by default. SolidLine.Color sets that
    /// stroke's color, while ForeColor is set to the theme's Light1 separately.
    /// </summary>
    public override void SetDefaultShapeAppearance()
    {
        IAppearance appearance = Appearance;

        appearance.ForeColor = ThemeColor.FromTheme(ThemeColorType.Light1);
        appearance.FillType = FillType.None;
        appearance.LineType = LineType.Solid;
        appearance.LineStyle.LineWidth = 1;

        appearance.SolidLine.Color = ThemeColor.FromTheme(ThemeColorType.Accent1);
        appearance.ColorSchemeOverride = ThemeColorScheme.None;
    }

    protected override StockImages TimeLayerIconType
    {
        get
        {
            return StockImages.ArcShape;
        }
    }

    public override string PluralTriggerDescription
    {
        get { return Properties.Resources.TheArcs; }
    }

    protected override string DefaultTypeName
    {
        get { return Properties.Resources.Arc; }
    }

    public override Zaldaren.Design.ShapeGroup ShapeGroup
    {
        get
        {
            return Zaldaren.Design.ShapeGroup.Shape;
        }
    }

    protected override Type LayerType
    {
        get { return typeof (ArcShapeLayer); }
    }

    public override ShapeRendererType ShapeRendererType
    {
        get
        {
            return Zaldaren.Design.ShapeRendererType.Arc;
        }
    }

    /// <summary>
    /// Private constructor used when the [Serializable] runtime restores an instance. All state is
    /// rebuilt by the base from the serialization info.
    /// </summary>
    private ArcShape(SerializationInfo info, StreamingContext context) : base(info, context) { }

    /// <summary>
    /// Explicit implementation, so the value is visible only through an ILineShape reference.
    /// </summary>
    bool ILineShape.IsLine
    {
        get
        {
            return false;
        }
    }
}
