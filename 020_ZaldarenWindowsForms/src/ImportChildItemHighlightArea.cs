namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Enumeration of the import child item highlight area.
    /// </summary>
    public enum ImportChildItemHighlightArea
    {
        /// <summary>
        /// Icon only.
        /// </summary>
        IconOnly,

        /// <summary>
        /// Whole rect.
        /// </summary>
        WholeRect
    }
}
