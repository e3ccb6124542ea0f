using System.Drawing.Drawing2D;
using Zaldaren.Drawing.Imaging.Shapes.Model;
using Zaldaren.Drawing.Imaging.Shapes.Records;

namespace Zaldaren.Drawing.Imaging.Shapes.Parsers;

/// <summary>
/// The page scale applies after the world transform, so it is appended to the matrix.
/// </summary>
public class SetPageTransformParser : IShapeRecordParser
{
    public SetPageTransformRecord Record { get; set; }

    public SetPageTransformParser(SetPageTransformRecord record)
    {
        Record = record;
    }

    public void Parse(MetafileShapeContext metafileShapeContext, ModelShapes modelShapes, int index)
    {
        metafileShapeContext.Matrix.Scale(Record.PageScale, Record.PageScale, MatrixOrder.Append);
    }
}
