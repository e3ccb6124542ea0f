using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// Provides methods to manage a <see cref="Layers">layer</see> for a
/// <see cref="IBasicShape"/>.
/// </summary>
/// <param name="layers">
/// The <see cref="Layers" /> to use.
/// </param>
/// <param name="shape">
/// The <see cref="IShape"/> to use.
/// </param>
/// <seealso cref="LineCalloutBaseShapeLayer" />
public sealed class LineCallout3ShapeLayer(Layers layers, IShape shape)
    : LineCalloutBaseShapeLayer(layers, shape);
