/*
 * A concrete right-pointing block arrow that uses the inherited geometry and both handles
 * unchanged. The internal constructor builds it from a shape and a model, and the private one
 * restores it from serialized data.
 */
using System;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Arrows;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Arrows
{
	[Serializable]
	public sealed class RightArrowShapeRenderer : RightArrowBaseShapeRenderer<RightArrowShapeRendererModel> 
	{
		internal RightArrowShapeRenderer(IShape shape, RightArrowShapeRendererModel model) : base(shape, model) { }
		private RightArrowShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context) { }
	} // class RightArrowShapeRenderer

} // namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple
