namespace ElbeLia.Import.PowerPoint.ObjectModel
{
    /// <summary>
    /// Specifies the length of a line’s arrowhead.
    /// </summary>
    public enum MsoArrowheadLength
    {
        /// <summary>
        /// The arrowhead length is a mixture of values.
        /// </summary>
        msoArrowheadLengthMixed = -2, 
        /// <summary>
        /// Short arrowhead.
        /// </summary>
        msoArrowheadShort = 1, 
        /// <summary>
        /// Medium arrowhead.
        /// </summary>
        msoArrowheadLengthMedium = 2, 
        /// <summary>
        /// Long arrowhead.
        /// </summary>
        msoArrowheadLong = 3
    }
}
