namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Enumeration of ruler alignment values
    /// </summary>
    public enum RulerAlignment
    {
        /// <summary>
        /// Places ruler marks along the bottom edge.
        /// </summary>
        Bottom,
        /// <summary>
        /// Centres ruler marks.
        /// </summary>
        Middle,
        /// <summary>
        /// Places ruler marks along the top edge.
        /// </summary>
        Top
    }
}
