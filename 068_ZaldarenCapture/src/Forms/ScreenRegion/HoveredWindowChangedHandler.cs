namespace Zaldaren.Capture.Forms.ScreenRegion
{
    /// <summary>
    /// Hovering on a new window.
    /// </summary>
    public delegate void HoveredWindowChangedHandler(ApplicationPicker sender);
}
