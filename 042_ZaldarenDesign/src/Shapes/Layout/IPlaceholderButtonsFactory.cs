/*
 * Turns placeholder button types into positioned buttons within the layer bounds, using a pixel
 * margin.
 */
using System.Drawing;
using System.Collections.Generic;
using Zaldaren.Design.Shapes;

namespace Zaldaren.Design.Shapes.Layout;

internal interface IPlaceholderButtonsFactory
{
    IEnumerable<IPlaceholderButton> Create(Rectangle layerBounds, IEnumerable<Zaldaren.Design.Shapes.PlaceholderButton> placeholderButtons, float pixelMargin);
}
