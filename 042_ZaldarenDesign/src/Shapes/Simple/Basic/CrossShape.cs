/*
 * Defines the cross shape type: its XML element name, localized default and plural names, timeline
 * icon, layer type and renderer kind. Drawing is chosen through ShapeRendererType.Cross, and
 * CrossShapeLayer is used as the layer.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Resources;
using System;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class CrossShape : DrawingShape
{
    public new const string LocalName = "cross";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        // After base initialization, the name is replaced with the localized default type name.
        name = DefaultTypeName;
    }

    public CrossShape()
    {
    }

    public CrossShape(CrossShape other, CopyOptions copyOptions) : base(other, copyOptions) { }

    public CrossShape(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    #region ILayerShape Members

    protected override StockImages TimeLayerIconType => StockImages.CrossShape;

    #endregion

    #region IShape Members

    public override ShapeGroup ShapeGroup => ShapeGroup.Shape;

    public override string PluralTriggerDescription => Properties.Resources.TheCrosses;

    protected override string DefaultTypeName => Properties.Resources.Cross;

    /// <summary>
    /// The layer type created for this shape.
    /// </summary>
    protected override Type LayerType => typeof(CrossShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.Cross;

    #endregion

    #region Serialization

    private CrossShape(SerializationInfo info, StreamingContext context) : base(info, context) { }

    #endregion
}
