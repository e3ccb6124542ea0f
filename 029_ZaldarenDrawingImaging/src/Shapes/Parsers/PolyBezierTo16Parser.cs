/*
 * Appends cubic Bézier curves to the context's current path, starting at the current draw location
 * and leaving the location at the last point.
 */
namespace Zaldaren.Drawing.Imaging.Shapes.Parsers
{
  using System;
  using System.Drawing.Drawing2D;
  using System.Linq;
  using Model;
  using Records;

  public class PolyBezierTo16Parser : IShapeRecordParser
  {
    public PolyBezierTo16Record Record { get; set; }

    public PolyBezierTo16Parser(PolyBezierTo16Record record)
    {
      Record = record;
    }

    public void Parse(MetafileShapeContext metafileShapeContext, ModelShapes modelShapes, int index)
    {
      // Each curve needs two control points and an end point, so 6 points give two curves, while 4
      // points throw here before the context changes.
      if (Record.APoints.Count % 3 != 0)
      {
        throw new Exception(
          "PolyBezierTo16Records are expected to provide points in sets of 3 (base and 2 controls) but a record was parsed with " +
          Record.APoints.Count + " points.");
      }

      // Putting the start point first gives 3n+1 points, the layout AddBeziers expects.
      var points = new[] { metafileShapeContext.DrawLocation }.Concat(Record.APoints);

      metafileShapeContext.CurrentPath ??= new GraphicsPath();
      metafileShapeContext.CurrentPath.AddBeziers(points.ToArray());
      metafileShapeContext.DrawLocation = points.Last();
    }
  }
}
