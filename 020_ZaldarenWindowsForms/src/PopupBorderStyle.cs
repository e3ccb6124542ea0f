namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Enumeration of border styles for the popup window.
    /// </summary>
    public enum PopupBorderStyle
    {
        /// <summary>
        /// Nothing displayed.
        /// </summary>
        None,
        /// <summary>
        /// Single line border.
        /// </summary>
        Fixed,
        /// <summary>
        /// Dotted line with grips.
        /// </summary>
        Sizeable,
        /// <summary>
        /// Bottom only not visible.
        /// </summary>
        Vertical,
    }
}
