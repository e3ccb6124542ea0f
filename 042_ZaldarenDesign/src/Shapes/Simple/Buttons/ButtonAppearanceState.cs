namespace Zaldaren.Design.Shapes.Simple.Buttons;

/// <summary>
/// The glyph appearance (the box of a check box, the circle of a radio button) that a checked
/// button is drawn with in a shape state: the appearance of the state that the adornment names
/// (hover, down, selected, visited ...), else the appearance of the state's own shape.
/// </summary>
internal sealed class ButtonAppearanceState
{
    public ButtonAppearanceState(IShapeStateInfo shapeState, ShapeStateAdornment adornment)
    {
        IShape shape = shapeState?.ShapeOnState;

        // The states belong to the shape on the slide, which returns itself when no state matches
        // the adornment.
        var owner = shapeState?.ShapeOnSlide;
        var adorned = owner?.GetShapeFromAdornment(adornment);
        if (adorned != null && !ReferenceEquals(adorned, owner))
        {
            shape = adorned;
        }

        var button = shape as IButtonAppearance ?? owner as IButtonAppearance;
        Appearance = button?.PrivateButtonAppearance ?? button?.ButtonAppearance;
    }

    /// <summary>
    /// Gets the glyph appearance; null without a shape state.
    /// </summary>
    public IAppearance Appearance { get; }
}
