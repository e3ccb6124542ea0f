using Zaldaren.Drawing.Imaging.Shapes.Model;
using Zaldaren.Drawing.Imaging.Shapes.Records;

namespace Zaldaren.Drawing.Imaging.Shapes.Parsers;

/// <summary>
/// Stores the logical brush in the object table under its index, for a later select.
/// </summary>
public class CreateBrushIndirectParser : IShapeRecordParser
{
    public EmfCreateBrushIndirectRecord Record { get; set; }

    public CreateBrushIndirectParser(EmfCreateBrushIndirectRecord record)
    {
        Record = record;
    }

    public void Parse(MetafileShapeContext metafileShapeContext, ModelShapes modelShapes, int index)
    {
        metafileShapeContext.EmfObjectTable[(int)Record.BrushIndex] = Record;
    }
}
