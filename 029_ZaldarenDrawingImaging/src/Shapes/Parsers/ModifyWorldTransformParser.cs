/*
 * Gives ModifyWorldTransform records a parser so the dispatcher handles them. Parse changes
 * neither the context nor the shape model.
 */
namespace Zaldaren.Drawing.Imaging.Shapes.Parsers
{
  using Model;
  using Records;

  internal sealed class ModifyWorldTransformParser : IShapeRecordParser
  {
    public ModifyWorldTransformRecord Record { get; private set; }
    
    public ModifyWorldTransformParser(ModifyWorldTransformRecord record)
    {
      Record = record;
    }
    
    public void Parse(
      MetafileShapeContext metafileShapeContext,
      ModelShapes modelShapes,
      int index)
    {
    }
  }
}
