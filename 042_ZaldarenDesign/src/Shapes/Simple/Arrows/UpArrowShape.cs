/*
 * Declares the up-arrow shape and its layer. Besides the identity data shared with the other arrow
 * shapes, it overrides the default size to a portrait box. It also passes margin computation
 * through its renderer, so the shape's margins follow the vertical shaft rather than the inherited
 * layout.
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
public sealed class UpArrowShape : RightArrowBaseShape
{
	public const string LocalName = "upArrow";

	protected override XName XName => LocalName;

	public override void Initialize(ISlideBase slide)
	{
		base.Initialize(slide);
		name = DefaultTypeName;
	}

	protected override string DefaultTypeName => Properties.Resources.UpArrow;

	public UpArrowShape() { }

	public UpArrowShape(UpArrowShape other, CopyOptions copyOptions)
		: base(other, copyOptions) { }

	public UpArrowShape(XElement xelement, IXContext context)
		: base(xelement, context) { }

	/// <summary>
	/// The box is twice as tall as wide, which suits a vertical arrow. The renderer's head-width
	/// limit is Height/Width, so this size allows a head-width value up to 2.
	/// </summary>
	public override Size DefaultSize => new(52, 104);

	public override IMargins GetMargins(RectangleF bounds)
	{
		// The base margins are computed first and passed in as the object to fill.
		// UpArrowShapeRenderer's override zeroes them and then sets only the left and right insets
		// beside the shaft.
		return Renderer.GetMargins(bounds, base.GetMargins(bounds));
	}

	protected override StockImages TimeLayerIconType => StockImages.UpArrowShape;

	/// <summary>
	/// UpArrowShapeLayer, declared below, is not sealed and only forwards its constructor.
	/// </summary>
	protected override Type LayerType => typeof(UpArrowShapeLayer);

	public override Design.ShapeRendererType ShapeRendererType => Design.ShapeRendererType.UpArrow;

	private UpArrowShape(SerializationInfo info, StreamingContext context)
		: base(info, context) { }
}

public class UpArrowShapeLayer
	: RightArrowBaseShapeLayer
{
	public UpArrowShapeLayer(Layers layers, IShape shape)
		: base(layers, shape) { }
}
