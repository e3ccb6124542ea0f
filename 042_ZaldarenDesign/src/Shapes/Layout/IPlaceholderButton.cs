/*
 * A placeholder button: its button type and the rectangle it is drawn in.
 */
using System.Drawing;
using Zaldaren.Design.Shapes;
using Zaldaren;
using Zaldaren.Drawing;

namespace Zaldaren.Design.Shapes.Layout;

internal interface IPlaceholderButton
{
    Zaldaren.Design.Shapes.PlaceholderButton ButtonType { get; }
    Rectangle DrawBounds { get; }
}
