/*
 * Describes the plaque shape for the designer by giving its name, icon, group and resource
 * strings. It links itself to PlaqueShapeLayer and the plaque renderer type, and its constructors
 * cover a new shape, a copy, an XML element and binary serialization.
 */
using System;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Utility;
using Zaldaren.Resources;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable()]
public sealed class PlaqueShape : DrawingShape 
{
    public const string LocalName = "plaque";

    protected override XName XName
    {
        get { return LocalName; } // keep informal formatting of tag name
    }

    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        // After base initialization the name is set to the localized type name.
        name = DefaultTypeName;
    }

    #region Constructors

    public PlaqueShape()
    { }

    public PlaqueShape(PlaqueShape other, 
        CopyOptions copyOptions) : base(other, copyOptions)
    { }

    public PlaqueShape(XElement xelement,
        IXContext context) : base(xelement, context)
    { }

    #endregion

    protected override StockImages TimeLayerIconType
    {
        get { return StockImages.PlaqueShape; }
    }

    public override ShapeGroup ShapeGroup
    {
        get { return ShapeGroup.Shape; }
    }

    public override string PluralTriggerDescription
    {
        get => Properties.Resources.ThePlaques;
    }

    protected override string DefaultTypeName
    {
        get => Properties.Resources.Plaque;
    }

    protected override Type LayerType
    {
        // The layer created for this shape; PlaqueShapeLayer only forwards to its base.
        get { return typeof(PlaqueShapeLayer); }
    }

    public override ShapeRendererType ShapeRendererType
    {
        get { return Design.ShapeRendererType.Plaque; }
    }

    #region Serialization
    private PlaqueShape(SerializationInfo info, StreamingContext context) : base(info, context)
    { }
    #endregion
}
