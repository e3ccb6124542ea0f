/*
 * Drawing renderer for plaque shapes, with a settable plaque width.
 */
using Zaldaren.Design.Shapes.MotionPaths.Layers;
using Timer = System.Windows.Forms.Timer;
using System.Drawing.Drawing2D;
using Zaldaren.Design.Shapes;

namespace Zaldaren.Design.Shapes.Simple.Basic;

public interface IPlaqueShapeRenderer:  IDrawingShapeRenderer
{
        float PlaqueWidth { get; set; }
}
