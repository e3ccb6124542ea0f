/*
 * Turns a PolyPolygon16 record that holds exactly one polygon into a single shape at the record's
 * index. The shape is a rectangle, a line or a general path, and it takes its border and fill from
 * the pen and brush currently selected in the context.
 */
namespace Zaldaren.Drawing.Imaging.Shapes.Parsers
{
  using System;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Linq;
  using Records;
  using Model;

  public class PolyPolygon16Parser : IShapeRecordParser
  {
    public PolyPolygon16Record Record { get; set; }

    public PolyPolygon16Parser(PolyPolygon16Record record)
    {
      Record = record;
    }

    public void Parse(MetafileShapeContext metafileShapeContext, ModelShapes modelShapes, int index)
    {
      if (Record.NumberOfPolygons == 1)
      {
        // Duplicate points are dropped first, keeping the order of first appearance. An outline
        // that repeats its first point to close itself is reduced to its distinct corners, and a
        // polygon with only two distinct points becomes a line.
        var points = Record.APoints
          .Distinct()
          .ToList()
          .ConvertAll(point => new PointF(point.X, point.Y));

        ShapeBase shapeModel;
        if (RectangleShapeModel.IsRectangle(points))
        {
          shapeModel = new RectangleShapeModel(RectangleShapeModel.GetRotationAndLocation(points.ToArray()));
        }
        else if (points.Count == 2)
        {
          // With exactly two distinct points left and no rectangle found, the shape is a line
          // between them.
          var lineBackedPath = new GraphicsPath();
          lineBackedPath.AddLine(points[0], points[1]);
          shapeModel = new LineShapeModel(lineBackedPath);
        }
        else
        {
          // Oddly, the Path gets flipped unless using winding
          var polyPath = new GraphicsPath(FillMode.Winding);
          polyPath.AddPolygon(points.ToArray());
          shapeModel = new PathShapeModel(polyPath);
        }

        // Styling comes from the context, so the most recent SelectObject records decide the
        // border and fill.
        ShapeParserHelpers.ApplyBorderFromContext(shapeModel, metafileShapeContext);
        ShapeParserHelpers.ApplyFillFromContext(shapeModel, metafileShapeContext);

        modelShapes.BasicShapes.Add(index, shapeModel);
      }
      else
      {
        // Zero polygons and any count above one both reach this branch; the dispatcher stores the
        // exception as a parse failure and adds no shape.
        throw new Exception(
          "Multi-polygon parsing is currently unsupported.  This PolyPolygon16 record contains " +
          Record.NumberOfPolygons + " polygons.");
      }
    }
  }
}
