/*
 * Replaces the context's world matrix with the record's matrix outright, discarding any scale or
 * translation built up by earlier records.
 */
using Zaldaren.Drawing.Imaging.Shapes.Records;

namespace Zaldaren.Drawing.Imaging.Shapes.Parsers
{
	public class EmfPlusSetWorldTransformParser : IShapeRecordParser
	{
		public EmfPlusSetWorldTransformRecord Record { get; set; }

		public EmfPlusSetWorldTransformParser(EmfPlusSetWorldTransformRecord record)
		{
			Record = record;
		}

		/// <inheritdoc/>
		public void Parse(MetafileShapeContext metafileShapeContext, Model.ModelShapes modelShapes, int index)
		{
			metafileShapeContext.Matrix = Record.TransformMatrix;
		}
	}
}
