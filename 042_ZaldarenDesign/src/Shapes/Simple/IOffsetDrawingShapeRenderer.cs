/*
 * Drawing renderer with a settable offset value.
 */
using Zaldaren.Design.Shapes.MotionPaths.Layers;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using System.Drawing.Drawing2D;

namespace Zaldaren.Design.Shapes.Simple;

public interface IOffsetDrawingShapeRenderer : IDrawingShapeRenderer, IShapeRenderer
{
    float Offset {get; set;}
        
}
