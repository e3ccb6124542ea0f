using Zaldaren.Drawing.Imaging.Shapes.Model;
using Zaldaren.Drawing.Imaging.Shapes.Records;

namespace Zaldaren.Drawing.Imaging.Shapes.Parsers;

/// <summary>
/// Takes the metafile's bounds from its header.
/// </summary>
internal class EmfHeaderParser : IShapeRecordParser
{
    public EmfHeaderRecord Record { get; set; }

    public EmfHeaderParser(EmfHeaderRecord record)
    {
        Record = record;
    }

    public void Parse(MetafileShapeContext metafileShapeContext, ModelShapes modelShapes, int index)
    {
        metafileShapeContext.Bounds = Record.Bounds;
        metafileShapeContext.CalculatedBounds = Record.CalculatedBounds;
    }
}
