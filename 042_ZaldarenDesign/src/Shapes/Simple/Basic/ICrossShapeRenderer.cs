/*
 * Drawing renderer for cross shapes, with a settable cross width.
 */
using Timer = System.Windows.Forms.Timer;
using Zaldaren.Design.Shapes.MotionPaths.Layers;
using System.Drawing.Drawing2D;
using Zaldaren.Design.Shapes;

namespace Zaldaren.Design.Shapes.Simple.Basic;

public interface ICrossShapeRenderer : IDrawingShapeRenderer
{
        float CrossWidth { get; set; }
}
