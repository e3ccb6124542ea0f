namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Enumeration of ruler orientation values
    /// </summary>
    public enum RulerOrientation
    {
        /// <summary>Draw rulers horizontally.</summary>
        Horizontal,

        /// <summary>Draw rulers vertically.</summary>
        Vertical
    }
}
