namespace Zaldaren.Timeline.View.Layers
{
    /// <summary>
    ///     Used to animate TimeLayerContexts when hovering and clicking
    /// </summary>
    public enum HoverAnimation
    {
        None,
        HoverIn,
        HoverOut,
        SelectedIn,
        SelectedOut
    }
}
