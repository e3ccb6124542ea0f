/*
 * Polygon renderer: an offset drawing renderer with a settable number of sides.
 */
using Zaldaren.Design.Shapes.MotionPaths.Layers;
using Timer = System.Windows.Forms.Timer;
using Zaldaren.Design.Shapes;
using System.Drawing.Drawing2D;

namespace Zaldaren.Design.Shapes.Simple.Basic;

public interface IPolygonShapeRenderer : IOffsetDrawingShapeRenderer, IDrawingShapeRenderer, IShapeRenderer
{
    int Sides { get; set; }
}
