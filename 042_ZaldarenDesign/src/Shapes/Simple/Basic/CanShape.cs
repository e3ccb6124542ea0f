/*
 * Defines the can shape type: its XML element name, localized default name and plural description,
 * default size, timeline icon, layer type and renderer kind. Drawing is chosen through
 * ShapeRendererType.Can, and CanShapeLayer is used as the layer.
 */
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class CanShape : DrawingShape
{
    public new const string LocalName = "can";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        // After base initialization, the name is replaced with the localized default type name.
        name = DefaultTypeName;
    }

    public CanShape()
    {
    }

    public CanShape(CanShape other, CopyOptions copyOptions) : base(other, copyOptions) { }

    public CanShape(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    /// <summary>
    /// New cans start 97 wide and 129 tall.
    /// </summary>
    public override Size DefaultSize => new(97, 129);

    #region ILayerShape Members

    protected override StockImages TimeLayerIconType => StockImages.CanShape;

    #endregion

    #region IShape Members

    public override ShapeGroup ShapeGroup => ShapeGroup.Shape;

    public override string PluralTriggerDescription => Properties.Resources.TheCylinders;

    protected override string DefaultTypeName => Properties.Resources.Can;

    /// <summary>
    /// The layer type created for this shape.
    /// </summary>
    protected override Type LayerType => typeof(CanShapeLayer);

    /// <summary>
    /// Selects the renderer kind that draws this shape.
    /// </summary>
    public override ShapeRendererType ShapeRendererType => ShapeRendererType.Can;

    #endregion


    #region Serialization

    private CanShape(SerializationInfo info, StreamingContext context) : base(info, context) { }

    #endregion
}
