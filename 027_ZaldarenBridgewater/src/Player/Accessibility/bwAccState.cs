namespace Zaldaren.Bridgewater.Player.Accessibility
{
    /// <summary>
    /// The bits of an object's accessibility state (bwObjectData.AccState), by position: a state
    /// sets the bit 1 &lt;&lt; its value (disabled 1, pressed 8, focused 16, hover 128).
    /// </summary>
    public enum bwAccState
    {
        Disabled = 0,
        Selected = 1,
        Pressed = 3,
        Focused = 4,
        Hover = 7
    }
}
