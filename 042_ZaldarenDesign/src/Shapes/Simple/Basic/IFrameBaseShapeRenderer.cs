/*
 * Drawing renderer with a settable frame height and frame width, for frame-style shapes.
 */
using Zaldaren.Design.Shapes.MotionPaths.Layers;
using Timer = System.Windows.Forms.Timer;
using Zaldaren.Design.Shapes;
using System.Drawing.Drawing2D;

namespace Zaldaren.Design.Shapes.Simple.Basic;

public interface IFrameBaseShapeRenderer : IDrawingShapeRenderer
{
    float FrameHeight { get; set; }
    float FrameWidth { get; set; }
}
