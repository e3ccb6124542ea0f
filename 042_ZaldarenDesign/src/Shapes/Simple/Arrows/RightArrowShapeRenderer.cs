/*
 * Concrete renderer for the plain right arrow. It sets only the XML element name and forwards each
 * constructor, so its outline comes entirely from inherited code.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;
#nullable disable

namespace Zaldaren.Design.Shapes.Simple.Arrows;

[Serializable]
public class RightArrowShapeRenderer
	: RightArrowBaseShapeRenderer
{
	/// <summary>
	/// Matches RightArrowShape.LocalName.
	/// </summary>
	public const string LocalName = "rightArrow";

	protected override XName XName => LocalName;

	public RightArrowShapeRenderer(IShape shape)
		: base(shape) { }

	public RightArrowShapeRenderer(RightArrowShapeRenderer other, CopyOptions copyOptions)
		: base(other, copyOptions) { }

	public RightArrowShapeRenderer(XElement xelement, IXContext context)
		: base(xelement, context) { }

	/// <summary>
	/// Protected rather than private because the class is not sealed.
	/// </summary>
	protected RightArrowShapeRenderer(SerializationInfo info, StreamingContext context)
		: base(info, context) { }
}
