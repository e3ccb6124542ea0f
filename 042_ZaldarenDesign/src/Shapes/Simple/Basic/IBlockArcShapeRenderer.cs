/*
 * Arc renderer with an added settable radius, for block arc shapes.
 */
using Zaldaren.Design.Shapes.MotionPaths.Layers;
using Zaldaren.Design.Shapes;
using System.Drawing.Drawing2D;

namespace Zaldaren.Design.Shapes.Simple.Basic;

public interface IBlockArcShapeRenderer : IArcDrawingShapeRenderer
{
    float Radius { get; set; }
        
}
