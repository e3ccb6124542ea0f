using Zaldaren.Drawing.Imaging.Shapes.Model;

namespace Zaldaren.Drawing.Imaging.Shapes.Parsers;

/// <summary>
/// Applies one metafile record: changes the shared drawing state or adds shapes under the
/// record's index.
/// </summary>
public interface IShapeRecordParser
{
    void Parse(MetafileShapeContext metafileShapeContext, ModelShapes modelShapes, int index);
}
