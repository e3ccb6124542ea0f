/*
 * Narrows the arrow renderer to right-arrow models and adds the IRightArrowBaseShapeRenderer
 * interface. Geometry, handles, undo and serialization all come from ArrowBaseShapeRenderer, and
 * both constructors only forward to it.
 */
using System;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Arrows;
using Zaldaren.Design.Shapes.Simple.Arrows;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Arrows
{
	[Serializable]
	public abstract class RightArrowBaseShapeRenderer<TModel> : ArrowBaseShapeRenderer<TModel>, IRightArrowBaseShapeRenderer 
		where TModel : RightArrowBaseShapeRendererModel, new() 
	{

		protected RightArrowBaseShapeRenderer(IShape shape, TModel model) : base(shape, model) { }
		protected RightArrowBaseShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context) { }

	} // class RightArrowBaseShapeRenderer
} // namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple
