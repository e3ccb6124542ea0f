using System;

using System.Runtime.Serialization;

using Zaldaren.Bridgewater.Player;

using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Button;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Buttons
{
	/// <summary>
	/// An object that renders a ShapeModel into a bwObject and adds it to a bwSlide.
	/// </summary>
	[Serializable]
	public class ButtonShapeRenderer : ButtonShapeRenderer<ButtonShapeRendererModel>
	{
		/// <summary>
		/// Only code in the same assembly can create this renderer from a shape and its model.
		/// </summary>
		internal ButtonShapeRenderer( IShape shape, ButtonShapeRendererModel model )
			: base( shape, model )
			{}

		/// <summary>
		/// Constructor.
		/// </summary>
		protected ButtonShapeRenderer( SerializationInfo info, StreamingContext context )
			: base( info, context )
			{}
	}
}
