/*
 * Describes the pie shape for the designer by supplying its name, icon, group, resource strings
 * and default colour. It ties itself to PieShapeLayer and the pie renderer type, and its
 * constructors cover a new shape, a copy, an XML element and binary serialization.
 */
using System;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Utility;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable()]
public sealed class PieShape : DrawingShape 
{
    public const string LocalName = "pie";

    protected override XName XName
    {
        get { return LocalName; } // keep informal formatting of tag name
    }

    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        // Set after base initialization so a new pie starts with the localized type name.
        name = DefaultTypeName;
    }

    #region Constructors

    public PieShape()
    { }

    public PieShape(PieShape other, 
        CopyOptions copyOptions) : base(other, copyOptions)
    { }

    public PieShape(XElement xelement,
        IXContext context) : base(xelement, context)
    { }

    #endregion

    protected override void UpdateDefaultShapeAppearance(object key, IAppearance a)
    {
        base.UpdateDefaultShapeAppearance(key, a);
        // The base defaults are applied first, then the fore colour is replaced with the fourth
        // accent theme colour and any colour scheme override is cleared.
        a.ForeColor = ThemeColor.FromTheme(ThemeColorType.Accent4, 100000);
        a.ColorSchemeOverride = ThemeColorScheme.None;
    }

    protected override StockImages TimeLayerIconType
    {
        get { return StockImages.PieShape; }
    }

    public override ShapeGroup ShapeGroup
    {
        get { return ShapeGroup.Shape; }
    }

    public override string PluralTriggerDescription
    {
        get => Properties.Resources.ThePies;
    }

    protected override string DefaultTypeName
    {
        get => Properties.Resources.Pie;
    }

    protected override Type LayerType
    {
        // The layer type created for this shape; PieShapeLayer adds nothing to its base.
        get { return typeof(PieShapeLayer); }
    }

    public override ShapeRendererType ShapeRendererType
    {
        get { return Design.ShapeRendererType.Pie; }
    }

    #region Serialization
    private PieShape(SerializationInfo info, StreamingContext context) : base(info, context)
    { }
    #endregion
}
