using Zaldaren.Drawing.Imaging.Shapes.Model;
using Zaldaren.Drawing.Imaging.Shapes.Records;

namespace Zaldaren.Drawing.Imaging.Shapes.Parsers;

/// <summary>
/// Shapes are kept in the metafile's logical units, so the viewport extent changes nothing;
/// the record is taken so it does not count as unknown.
/// </summary>
public class SetViewportExtExParser : IShapeRecordParser
{
    public SetViewportExtExRecord Record { get; set; }

    public SetViewportExtExParser(SetViewportExtExRecord record)
    {
        Record = record;
    }

    public void Parse(MetafileShapeContext metafileShapeContext, ModelShapes modelShapes, int index)
    {
    }
}
