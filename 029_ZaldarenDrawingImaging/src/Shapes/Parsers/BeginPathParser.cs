using System.Drawing.Drawing2D;
using Zaldaren.Drawing.Imaging.Shapes.Model;

namespace Zaldaren.Drawing.Imaging.Shapes.Parsers;

/// <summary>
/// Opens a new path; the drawing records that follow add to it until the path is ended.
/// </summary>
public class BeginPathParser : IShapeRecordParser
{
    public void Parse(MetafileShapeContext metafileShapeContext, ModelShapes modelShapes, int index)
    {
        metafileShapeContext.CurrentPath = new GraphicsPath();
    }
}
