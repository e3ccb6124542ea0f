/*
 * Declares the striped right-arrow shape and its layer. Like the plain right arrow, it differs
 * from its base only in identity data: the element name, the display name, the icon, the layer
 * type and the renderer kind. The striped geometry lives in StripedRightArrowShapeRenderer.
 */
#nullable disable
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;
using System;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Arrows;

[Serializable]
public sealed class StripedRightArrowShape : RightArrowBaseShape
{
	public const string LocalName = "stripedRightArrow";

	protected override XName XName => LocalName;

	public override void Initialize(ISlideBase slide)
	{
		base.Initialize(slide);
		// The name is assigned after base initialization, so this value is the one the new shape
		// keeps.
		name = DefaultTypeName;
	}

	protected override string DefaultTypeName => Properties.Resources.StripedRightArrow;

	public StripedRightArrowShape() { }

	public StripedRightArrowShape(StripedRightArrowShape other, CopyOptions copyOptions)
		: base(other, copyOptions) { }

	public StripedRightArrowShape(XElement xelement, IXContext context)
		: base(xelement, context) { }

	protected override StockImages TimeLayerIconType => StockImages.StripedRightArrowShape;

	/// <summary>
	/// StripedRightArrowShapeLayer, declared below, is sealed and only forwards its constructor.
	/// </summary>
	protected override Type LayerType => typeof(StripedRightArrowShapeLayer);

	/// <summary>
	/// This renderer kind selects the striped outline rather than the plain right-arrow outline.
	/// </summary>
	public override Design.ShapeRendererType ShapeRendererType => Design.ShapeRendererType.StripedRightArrow;

	/// <summary>
	/// Private deserialization constructor for the sealed class.
	/// </summary>
	private StripedRightArrowShape(SerializationInfo info, StreamingContext context)
		: base(info, context) { }
}

public sealed class StripedRightArrowShapeLayer
	: RightArrowBaseShapeLayer
{
	public StripedRightArrowShapeLayer(Layers layers, IShape shape)
		: base(layers, shape) { }
}
