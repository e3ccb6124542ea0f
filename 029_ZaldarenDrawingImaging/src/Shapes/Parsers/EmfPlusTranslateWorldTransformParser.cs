/*
 * Combines the record's translation matrix into the context's world matrix in place. It is
 * appended after the current transform when post-multiplied and prepended otherwise, and later
 * path and rectangle records read the result.
 */
using Zaldaren.Drawing.Imaging.Shapes.Records;

namespace Zaldaren.Drawing.Imaging.Shapes.Parsers
{
	public class EmfPlusTranslateWorldTransformParser : IShapeRecordParser
	{
		public EmfPlusTranslateWorldTransformRecord Record { get; set; }

		public EmfPlusTranslateWorldTransformParser(EmfPlusTranslateWorldTransformRecord record)
		{
			Record = record;
		}

		/// <inheritdoc/>
		public void Parse(MetafileShapeContext metafileShapeContext, Model.ModelShapes modelShapes, int index)
		{
			metafileShapeContext.Matrix.Multiply(Record.TranslateMatrix, Record.PostMultiplied ? System.Drawing.Drawing2D.MatrixOrder.Append : System.Drawing.Drawing2D.MatrixOrder.Prepend);
		}
	}
}
