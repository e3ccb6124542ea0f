/*
 * Closes the path that earlier records built in the context. It becomes a path shape with the
 * context's current border and fill and is added at this record's index. CurrentPath is then
 * cleared so the next path starts empty. Ending with no open path throws.
 */
using Zaldaren.Drawing.Imaging.Shapes.Model;

namespace Zaldaren.Drawing.Imaging.Shapes.Parsers
{
	public class EndPathParser : IShapeRecordParser
	{
		public void Parse(MetafileShapeContext metafileShapeContext, ModelShapes modelShapes, int index)
		{
			if (metafileShapeContext.CurrentPath == null)
			{
				throw new System.Exception("An attempt was made to end the current path, but the current path is null.");
			}

			PathShapeModel shape = new PathShapeModel(metafileShapeContext.CurrentPath, 0);
			ShapeParserHelpers.ApplyBorderFromContext(shape, metafileShapeContext);
			ShapeParserHelpers.ApplyFillFromContext(shape, metafileShapeContext);

			modelShapes.BasicShapes.Add(index, shape);

			metafileShapeContext.CurrentPath = null;
		}
	}
}
