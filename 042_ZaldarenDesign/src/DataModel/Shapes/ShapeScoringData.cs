/*
 * Concrete scoring data for shapes that ties ScoringData to ShapeScoringDataModel, with one
 * constructor that wraps a shape and model and one that deserializes.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Buttons;

namespace Zaldaren.Design.DataModel.Shapes
{
	[Serializable]
	public sealed class ShapeScoringData : ScoringData<ShapeScoringDataModel>
	{
		public ShapeScoringData(IShape shape, ShapeScoringDataModel model)
			: base(shape, model)
		{
		}

		public ShapeScoringData(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
