using Zaldaren.Drawing.Imaging.Shapes.Model;

namespace Zaldaren.Drawing.Imaging.Shapes.Parsers;

/// <summary>
/// Closes the current figure of the open path.
/// </summary>
public class CloseFigureParser : IShapeRecordParser
{
    public void Parse(MetafileShapeContext metafileShapeContext, ModelShapes modelShapes, int index)
    {
        if (metafileShapeContext.CurrentPath == null)
        {
            throw new System.Exception("An attempt was made to close a figure, but the current path is null.");
        }

        metafileShapeContext.CurrentPath.CloseFigure();
    }
}
