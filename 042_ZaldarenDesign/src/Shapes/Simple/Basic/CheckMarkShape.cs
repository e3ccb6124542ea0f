/*
 * Defines the check mark shape type on top of FrameBaseShape. It sets the XML element name,
 * localized default and plural names, timeline icon, layer type and renderer kind. Geometry comes
 * from the renderer chosen by ShapeRendererType.CheckMark.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Resources;
using System;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class CheckMarkShape : FrameBaseShape
{
    public new const string LocalName = "checkMark";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        // After base initialization, the name is replaced with the localized default type name.
        name = DefaultTypeName;
    }

    public CheckMarkShape()
    {
    }

    public CheckMarkShape(CheckMarkShape other, CopyOptions copyOptions) : base(other, copyOptions) { }

    public CheckMarkShape(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    #region ILayerShape Members

    protected override StockImages TimeLayerIconType => StockImages.CheckMarkShape;

    #endregion

    #region IShape Members

    /// <summary>
    /// The layer type created for this shape.
    /// </summary>
    protected override Type LayerType => typeof(CheckMarkShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.CheckMark;

    public override string PluralTriggerDescription => Properties.Resources.TheCheckmarks;

    protected override string DefaultTypeName => Properties.Resources.Checkmark;

    #endregion

    #region Serialization

    private CheckMarkShape(SerializationInfo info, StreamingContext context) : base(info, context) { }

    #endregion
}
