using Zaldaren.Drawing.Imaging.Shapes.Model;
using Zaldaren.Drawing.Imaging.Shapes.Records;

namespace Zaldaren.Drawing.Imaging.Shapes.Parsers;

/// <summary>
/// Replaces the world transform with the record's matrix.
/// </summary>
public class SetWorldTransformParser : IShapeRecordParser
{
    public SetWorldTransformRecord Record { get; set; }

    public SetWorldTransformParser(SetWorldTransformRecord record)
    {
        Record = record;
    }

    public void Parse(MetafileShapeContext metafileShapeContext, ModelShapes modelShapes, int index)
    {
        metafileShapeContext.Matrix = Record.TransformMatrix;
    }
}
