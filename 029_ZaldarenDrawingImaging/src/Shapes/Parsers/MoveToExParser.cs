/*
 * Moves the context's draw location to the record's offset. A later PolyBezierTo16Parser uses that
 * location as its start point.
 */
namespace Zaldaren.Drawing.Imaging.Shapes.Parsers
{
  using Model;
  using Records;

  public class MoveToExParser : IShapeRecordParser
  {
    public MoveToExRecord Record { get; set; }

    public MoveToExParser(MoveToExRecord record)
    {
      Record = record;
    }

    public void Parse(MetafileShapeContext metafileShapeContext, ModelShapes modelShapes, int index)
    {
      metafileShapeContext.DrawLocation = Record.Offset;
    }
  }
}
