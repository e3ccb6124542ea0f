namespace ElbeLia.Import.PowerPoint.ObjectModel
{
    /// <summary>
    /// Describes the style of an arrowhead.
    /// </summary>
    public enum MsoArrowheadStyle
    {
        /// <summary>
        /// The specified line’s has a mixed arrowhead style.
        /// </summary>
        msoArrowheadStyleMixed = -2, 
        /// <summary>
        /// The line has no arrowhead style.
        /// </summary>
        msoArrowheadNone = 1, 
        /// <summary>
        /// The arrowhead is a solid triangle.
        /// </summary>
        msoArrowheadTriangle = 2, 
        /// <summary>
        /// The arrowhead consists of two lines of differing lengths.
        /// </summary>
        msoArrowheadOpen = 3, 
        /// <summary>
        /// The arrowhead style is stealth.
        /// </summary>
        msoArrowheadStealth = 4, 
        /// <summary>
        /// The arrowhead is a solid diamond.
        /// </summary>
        msoArrowheadDiamond = 5,
        /// <summary>
        /// The arrowhead is a solid oval. 
        /// </summary>
        msoArrowheadOval = 6
    }
}
