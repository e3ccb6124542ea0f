/*
 * Drawing renderer for frame shapes, with a single settable frame width.
 */
using Zaldaren.Design.Shapes.MotionPaths.Layers;
using Timer = System.Windows.Forms.Timer;
using System.Drawing.Drawing2D;
using Zaldaren.Design.Shapes;

namespace Zaldaren.Design.Shapes.Simple.Basic;

public interface IFrameShapeRenderer :  IDrawingShapeRenderer
{
        float FrameWidth { get; set; }
}
