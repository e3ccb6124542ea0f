/*
 * Drawing renderer for folded corner shapes, with a settable corner value.
 */
using Zaldaren.Design.Shapes.MotionPaths.Layers;
using Timer = System.Windows.Forms.Timer;
using Zaldaren.Design.Shapes;
using System.Drawing.Drawing2D;

namespace Zaldaren.Design.Shapes.Simple.Basic;

public interface IFoldedCornerShapeRenderer : IDrawingShapeRenderer
{
        float Corner { get; set; }
}
