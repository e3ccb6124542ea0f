using System.Linq;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.MotionPaths.Layers;
using System.Drawing.Drawing2D;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple;

/// <summary>
/// Renderer for a simple drawn shape.
/// </summary>
public interface IDrawingShapeRenderer : IShapeRenderer
{
    /// <summary>
    /// Most simple shapes are defined within a square only with margins applied so they use the full size available.
    /// Some shapes like arcs need to be defined from their center point instead.
    /// </summary>
    bool VertexSet { get; set; }

}
