/*
 * Concrete shape state tied to ShapeStateModel, passing the owning states collection, model and
 * default-shape flag to the generic base, with a private constructor for deserialization.
 */
using System;
using System.CodeDom.Compiler;
using System.Runtime.Serialization;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Shapes
{
	[Serializable]
	public sealed class ShapeState : ShapeState<ShapeStateModel>
	{
		public ShapeState(IShapeStates states, ShapeStateModel model, bool createDefaultShape = false) : base(states, model, createDefaultShape)
		{
		}

		private ShapeState(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
