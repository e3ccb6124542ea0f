/*
 * Abstract base shared by the right, striped right, up and up-down arrow renderers. It adds no
 * drawing logic of its own and only passes each of its four construction paths to
 * ArrowBaseShapeRenderer: from a shape, as a copy, from an XML element, or from binary
 * serialization data.
 */
#nullable disable
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using System;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Arrows;

[Serializable]
public abstract class RightArrowBaseShapeRenderer : ArrowBaseShapeRenderer, IRightArrowBaseShapeRenderer
{
	protected RightArrowBaseShapeRenderer(IShape shape)
		: base(shape) { }

	protected RightArrowBaseShapeRenderer(RightArrowBaseShapeRenderer other, CopyOptions copyOptions)
		: base(other, copyOptions) { }

	protected RightArrowBaseShapeRenderer(XElement xelement, IXContext context)
		: base(xelement, context) { }

	protected RightArrowBaseShapeRenderer(SerializationInfo info, StreamingContext context)
		: base(info, context) { }
}
