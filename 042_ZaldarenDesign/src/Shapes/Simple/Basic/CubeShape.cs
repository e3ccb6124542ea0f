/*
 * Defines the cube shape type: its default name, 130×130 size, icon, group, layer type and
 * renderer kind. Margin calculation is handed to the renderer. Initialize sets the display name
 * after base setup. GetMargins passes the base margins to Renderer.GetMargins, whose result is
 * returned.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class CubeShape : DrawingShape
{
    public const string LocalName = "cube";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);

        // Set after base.Initialize, so the resource name is the final value.
        name = DefaultTypeName;
    }

    public CubeShape()
    {
    }

    public CubeShape(CubeShape other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    public CubeShape(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    public override IMargins GetMargins(RectangleF bounds)
    {
        // The renderer receives the base result and decides the margins that are returned.
        return Renderer.GetMargins(bounds, base.GetMargins(bounds));
    }

    public override Size DefaultSize => new(130, 130);

    protected override StockImages TimeLayerIconType => StockImages.CubeShape;

    public override ShapeGroup ShapeGroup => ShapeGroup.Shape;

    public override string PluralTriggerDescription => Properties.Resources.TheCubes;

    protected override string DefaultTypeName => Properties.Resources.Cube;

    protected override Type LayerType => typeof(CubeShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.Cube;

    #region Serialization

    /// <summary>
    /// Deserialization constructor; the type adds no fields of its own to restore.
    /// </summary>
    private CubeShape(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    #endregion
}
