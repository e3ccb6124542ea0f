using System.Drawing;

namespace Zaldaren.Design.Shapes.Simple.Callouts
{
    /// <summary>
    /// Used for rendering Callout legacy shapes to old res files.
    /// </summary>
    /// <seealso cref="Zaldaren.IDrawingShapeRenderer" />
    public interface ILegacyCalloutBaseShapeRenderer :IDrawingShapeRenderer
    {
        /// <summary>
        /// Gets the rectangle of the vertex.
        /// </summary>
        /// <value>
        /// The rectangle of the vertex.
        /// </value>
        Rectangle VertexRectangle { get; }
        /// <summary>
        /// Vertex point of a callout stored in the legacy format.
        /// </summary>
        PointF Vertex { get; set; }
    }
}
