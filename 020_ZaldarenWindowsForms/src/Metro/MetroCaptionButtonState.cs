namespace Zaldaren.Windows.Forms.Metro
{
#nullable enable

    /// <summary>
    /// The numbers follow declaration order, 0 to 4, so inserting a member shifts every value after
    /// it.
    /// </summary>
    public enum MetroCaptionButtonState : int
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
        Inactive
    }

    /// <summary>
    /// Custom stands for a caption button outside the standard window actions.
    /// </summary>
    public enum MetroCaptionButtonStyle
    {
        Close,
        Maximize,
        Minimize,
        Restore,
        Dock,
        Custom,
        /// <summary>A custom button showing a bullhorn (announcements, "only show objects at the playhead").</summary>
        Bullhorn
    }
}
