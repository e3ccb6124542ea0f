namespace Zaldaren.Enums
{
    /// <summary>
    /// Specifies what type of line spacing rule to use. Similar to paragraph settings.
    /// </summary>
    public enum LineSpacingRule
    {
        /// <summary>
        /// Single
        /// </summary>
        Single = 0,

        /// <summary>
        /// SinglePt5
        /// </summary>
        SinglePt5 = 1,

        /// <summary>
        /// Double
        /// </summary>
        Double = 2,

        /// <summary>
        /// AtLeast
        /// </summary>
        AtLeast = 3,

        /// <summary>
        /// Exactly
        /// </summary>
        Exactly = 4,

        /// <summary>
        /// Multiple
        /// </summary>
        Multiple = 5,

        /// <summary>
        /// Percent
        /// </summary>
        Percent = 6,

        /// <summary>
        /// Multiple Top Aligned
        /// </summary>
        MultipleTopAligned = 7
    }
}
