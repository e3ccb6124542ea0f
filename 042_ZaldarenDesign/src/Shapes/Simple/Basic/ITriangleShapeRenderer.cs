using Timer = System.Windows.Forms.Timer;
using Zaldaren.Design.Shapes.MotionPaths.Layers;
using System.Drawing.Drawing2D;
using Zaldaren.Design.Shapes;

namespace Zaldaren.Design.Shapes.Simple.Basic;

/// <summary>
/// Triangle renderer whose top vertex can slide along the top edge.
/// </summary>
public interface ITriangleShapeRenderer : IDrawingShapeRenderer
{
        /// <summary>
        /// Represents the percentage in the horizontal direction of a vertex used to make up the triangle. A value of
        /// 0 means the triangle will have a vertex at the top left of its bounds, a value of 1 means the vertex is at
        /// the top right and a value 0f 0.5 means the vertex is the top center.
        /// </summary> 
        float Vertex { get; set; }
}
