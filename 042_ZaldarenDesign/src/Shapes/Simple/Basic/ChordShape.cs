/*
 * Defines the chord shape type: its XML element name, localized default and plural names, timeline
 * icon, layer type and renderer kind. Drawing is chosen through ShapeRendererType.Chord, and
 * ChordShapeLayer is used as the layer.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Resources;
using System;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class ChordShape : DrawingShape
{
    public new const string LocalName = "chord";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        // After base initialization, the name is replaced with the localized default type name.
        name = DefaultTypeName;
    }

    public ChordShape()
    {
    }

    public ChordShape(ChordShape other, CopyOptions copyOptions) : base(other, copyOptions) { }

    public ChordShape(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    #region ILayerShape Members

    protected override StockImages TimeLayerIconType => StockImages.ChordShape;

    #endregion

    #region IShape Members

    public override ShapeGroup ShapeGroup => ShapeGroup.Shape;

    public override string PluralTriggerDescription => Properties.Resources.TheChords;

    protected override string DefaultTypeName => Properties.Resources.Chord;

    /// <summary>
    /// The layer type created for this shape.
    /// </summary>
    protected override Type LayerType => typeof(ChordShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.Chord;

    #endregion

    #region Serialization

    private ChordShape(SerializationInfo info, StreamingContext context) : base(info, context) { }

    #endregion
}
