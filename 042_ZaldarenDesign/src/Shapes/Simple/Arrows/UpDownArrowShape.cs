/*
 * Declares the double-headed vertical arrow shape and its layer. It matches the up-arrow shape in
 * default size and in margin handling. Only its identity data differs: the element name, the
 * display name, the icon, the layer type and the renderer kind. The two-headed outline comes from
 * UpDownArrowShapeRenderer.
 */
#nullable disable
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;
using System;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Arrows;

[Serializable]
public sealed class UpDownArrowShape : RightArrowBaseShape
{
	public const string LocalName = "upDownArrow";

	protected override XName XName => LocalName;

	public override void Initialize(ISlideBase slide)
	{
		base.Initialize(slide);
		// Assigned after base initialization, so this localized name is the one the new shape
		// keeps.
		name = DefaultTypeName;
	}

	protected override string DefaultTypeName => Properties.Resources.UpDownArrow;

	public UpDownArrowShape() { }

	public UpDownArrowShape(UpDownArrowShape other, CopyOptions copyOptions)
		: base(other, copyOptions) { }

	public UpDownArrowShape(XElement xelement, IXContext context)
		: base(xelement, context) { }

	/// <summary>
	/// Portrait 52 by 104. The up-down renderer's head limit is half of Height/Width, which gives 1
	/// for this size.
	/// </summary>
	public override Size DefaultSize => new(52, 104);

	public override IMargins GetMargins(RectangleF bounds)
	{
		// The renderer receives the base margins as its starting object. UpDownArrowShapeRenderer
		// zeroes them and keeps only the left and right shaft insets.
		return Renderer.GetMargins(bounds, base.GetMargins(bounds));
	}

	protected override StockImages TimeLayerIconType => StockImages.UpDownArrowShape;

	protected override Type LayerType => typeof(UpDownArrowShapeLayer);

	public override Design.ShapeRendererType ShapeRendererType => Design.ShapeRendererType.UpDownArrow;

	private UpDownArrowShape(SerializationInfo info, StreamingContext context)
		: base(info, context) { }
}

/// <summary>
/// Sealed, unlike UpArrowShapeLayer, and it only forwards its constructor.
/// </summary>
public sealed class UpDownArrowShapeLayer
	: RightArrowBaseShapeLayer
{
	public UpDownArrowShapeLayer(Layers layers, IShape shape)
		: base(layers, shape) { }
}
