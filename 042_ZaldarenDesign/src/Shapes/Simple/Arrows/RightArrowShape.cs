/*
 * Declares the plain right-arrow shape and its layer class. The shape supplies only its XML
 * element name, its localized display name, its timeline icon, its layer type and its renderer
 * kind. Everything else is inherited from RightArrowBaseShape.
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
public sealed class RightArrowShape : RightArrowBaseShape
{
	public const string LocalName = "rightArrow";

	protected override XName XName => LocalName;

	/// <summary>
	/// The base setup runs first. The name is then set to the localized type name, so a freshly
	/// initialized shape ends up named after its kind.
	/// </summary>
	public override void Initialize(ISlideBase slide)
	{
		base.Initialize(slide);
		name = DefaultTypeName;
	}

	protected override string DefaultTypeName => Properties.Resources.RightArrow;

	public RightArrowShape() { }

	public RightArrowShape(RightArrowShape other, CopyOptions copyOptions)
		: base(other, copyOptions) { }

	public RightArrowShape(XElement xelement, IXContext context)
		: base(xelement, context) { }

	protected override StockImages TimeLayerIconType => StockImages.RightArrowShape;

	/// <summary>
	/// Returns a Type, not an instance. RightArrowShapeLayer below adds nothing beyond forwarding
	/// its constructor.
	/// </summary>
	protected override Type LayerType => typeof(RightArrowShapeLayer);

	public override Design.ShapeRendererType ShapeRendererType => Design.ShapeRendererType.RightArrow;

	/// <summary>
	/// Deserialization constructor in the SerializationInfo pattern. It can be private because the
	/// class is sealed and no subclass must chain to it.
	/// </summary>
	private RightArrowShape(SerializationInfo info, StreamingContext context)
		: base(info, context) { }
}

/// <summary>
/// This layer class is not sealed, unlike the striped and up-down layers.
/// </summary>
public class RightArrowShapeLayer
	: RightArrowBaseShapeLayer
{
	public RightArrowShapeLayer(Layers layers, IShape shape)
		: base(layers, shape) { }
}
