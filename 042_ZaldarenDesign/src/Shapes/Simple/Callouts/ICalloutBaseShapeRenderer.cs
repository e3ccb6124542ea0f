using System.Drawing;

namespace Zaldaren.Design.Shapes.Simple.Callouts
{
    /// <summary>
    /// Used for rendering Callout shapes to dom, picture or html.
    /// </summary>
    /// <seealso cref="Zaldaren.IDrawingShapeRenderer" />
    public interface ICalloutBaseShapeRenderer :IDrawingShapeRenderer
    {

        /// <summary>
        /// Gets or sets the vertex.
        /// </summary>
        /// <value>
        /// The vertex.
        /// </value>
        PointF Vertex { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show vertex].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [show vertex]; otherwise, <c>false</c>.
        /// </value>
        bool ShowVertex { get; set; }
        /// <summary>
        /// Hit area of the vertex handle, in whole pixels.
        /// </summary>
        Rectangle VertexRectangle { get; }
        /// <summary>
        /// Stores the vertex and points relative to r, so that RestorePoints with a new bounds can
        /// place them again.
        /// </summary>
        void SavePoints(RectangleF r);
        void RestorePoints(RectangleF r);

        /// <summary>
        /// Moves the callout vertex to the given point.
        /// </summary>
        void SetVertex(PointF point);
    }
}
