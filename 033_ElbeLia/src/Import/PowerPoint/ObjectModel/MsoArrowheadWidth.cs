namespace ElbeLia.Import.PowerPoint.ObjectModel
{
    /// <summary>
    /// Specifies width of the arrowhead for a line on an arrow.
    /// </summary>
    public enum MsoArrowheadWidth
    {
        /// <summary>
        /// The line has different width arrowheads.
        /// </summary>
        msoArrowheadWidthMixed = -2, 
        /// <summary>
        /// The arrow is narrow.
        /// </summary>
        msoArrowheadNarrow = 1, 
        /// <summary>
        /// The arrow is medium-sized.
        /// </summary>
        msoArrowheadWidthMedium = 2, 
        /// <summary>
        /// The arrow is wide.
        /// </summary>
        msoArrowheadWide = 3
    }
}
