using Zaldaren.Drawing.Imaging.Shapes.Model;

namespace Zaldaren.Drawing.Imaging.Shapes.Parsers;

/// <summary>
/// Gives a shape drawn by a GDI record the pen and brush selected into the context.
/// </summary>
internal static class ShapeParserHelpers
{
    public static void ApplyBorderFromContext(ShapeBase shape, MetafileShapeContext metafileShapeContext)
    {
        shape.Border = metafileShapeContext.SelectedPen;
    }

    public static void ApplyFillFromContext(ShapeBase shape, MetafileShapeContext metafileShapeContext)
    {
        shape.Fill = metafileShapeContext.SelectedBrush;
    }
}
