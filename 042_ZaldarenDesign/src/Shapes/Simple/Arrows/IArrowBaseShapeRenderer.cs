/*
 * Renderer for arrow shapes, adding a settable head width and tail height to the drawing renderer.
 */
using Zaldaren.Design.Shapes.MotionPaths.Layers;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using System.Drawing.Drawing2D;

namespace Zaldaren.Design.Shapes.Simple.Arrows;

public interface IArrowBaseShapeRenderer : IDrawingShapeRenderer
{
    float HeadWidth { get; set; }
    float TailHeight { get; set; }
}
