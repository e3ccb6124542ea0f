using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing;
using System.Drawing;
using Zaldaren.Bridgewater.Player.Objects.Data;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// Provides methods to manage a <see cref="Layers">layer</see> for a
/// <see cref="ICalloutShape"/>.
/// </summary>
/// <seealso cref="CalloutBaseShapeLayer" />
public abstract class LineCalloutBaseShapeLayer : CalloutBaseShapeLayer
{
    /// <inheritdoc />
    protected override RectangleF AdjustRenderRectangle(RectangleF location)
    {
        // The base adjustment runs first, and then the result is grown to include the vertex and
        // every leader point, which may lie well outside the box.
        location = base.AdjustRenderRectangle(location);

        // Renderers that do not implement the line callout interface keep the base rectangle
        // unchanged.
        if (Renderer is ILineCalloutBaseShapeRenderer renderer)
        {
            RectangleF rect = RectangleF.Union(location, renderer.VertexRectangle);

            // PointCount bounds the loop, so a renderer reporting zero points still adds the
            // vertex.
            for (int i = 0; i < renderer.PointCount; i++)
            {
                rect = RectangleF.Union(rect, renderer.PointRectangle(i));
            }
            location = rect;
        }

        return location;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LineCalloutBaseShapeLayer"/> class.
    /// </summary>
    /// <param name="layers">
    /// The <see cref="Layers" /> to use.
    /// </param>
    /// <param name="shape">
    /// The <see cref="IShape"/> to use.
    /// </param>
    protected LineCalloutBaseShapeLayer(Layers layers, IShape shape)
        : base(layers, shape)
    {
    }
}
