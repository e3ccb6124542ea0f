/*
 * Adds a rectangle shape at the record's index, passing the record's box as both constructor
 * arguments, and styles it with the currently selected pen and brush.
 */
namespace Zaldaren.Drawing.Imaging.Shapes.Parsers
{
  using Records;
  using Model;

  public class RectangleParser : IShapeRecordParser
  {
    public RectangleRecord Record { get; set; }

    public RectangleParser(RectangleRecord record)
    {
      Record = record;
    }

    public void Parse(MetafileShapeContext metafileShapeContext, ModelShapes modelShapes, int index)
    {
      var shapeModel = new RectangleShapeModel(Record.Box, Record.Box);

      ShapeParserHelpers.ApplyBorderFromContext(shapeModel, metafileShapeContext);
      ShapeParserHelpers.ApplyFillFromContext(shapeModel, metafileShapeContext);

      modelShapes.BasicShapes.Add(index, shapeModel);
    }
  }
}
