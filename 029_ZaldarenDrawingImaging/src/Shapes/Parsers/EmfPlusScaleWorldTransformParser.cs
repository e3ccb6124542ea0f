/*
 * Combines the record's scale matrix into the context's world matrix in place. It is appended, and
 * so applied after the existing transform, when the record is post-multiplied, and prepended
 * otherwise.
 */
using Zaldaren.Drawing.Imaging.Shapes.Records;

namespace Zaldaren.Drawing.Imaging.Shapes.Parsers
{
	public class EmfPlusScaleWorldTransformParser : IShapeRecordParser
	{
		public EmfPlusScaleWorldTransformRecord Record { get; set; }

		public EmfPlusScaleWorldTransformParser(EmfPlusScaleWorldTransformRecord record)
		{
			Record = record;
		}

		/// <inheritdoc/>
		public void Parse(MetafileShapeContext metafileShapeContext, Model.ModelShapes modelShapes, int index)
		{
			metafileShapeContext.Matrix.Multiply(Record.ScaleMatrix, Record.PostMultiplied ? System.Drawing.Drawing2D.MatrixOrder.Append : System.Drawing.Drawing2D.MatrixOrder.Prepend);
		}
	}
}
