using System.Drawing;

namespace Zaldaren.Design.Shapes.Layout;

/// <summary>
/// Immutable pair of a placeholder button kind and the rectangle it is drawn in, as created by
/// PlaceholderButtonsFactory.
/// </summary>
internal sealed class PlaceholderButton : IPlaceholderButton
{
    public PlaceholderButton(Zaldaren.Design.Shapes.PlaceholderButton buttonType, Rectangle drawBounds)
    {
        this.ButtonType = buttonType;
        this.DrawBounds = drawBounds;
    }

    public Zaldaren.Design.Shapes.PlaceholderButton ButtonType { get; }

    public Rectangle DrawBounds { get; }
}
