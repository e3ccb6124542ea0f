namespace Zaldaren.Enums
{
    /// <summary>
    /// How text should flow in a text block.
    /// </summary>
    /// <remarks>
    /// Underlying enum values obtained from the Shape class
    /// </remarks>
    public enum FlowDirection
    {
        /// <summary>
        /// LeftToRight
        /// </summary>
        LeftToRight = 0,

        /// <summary>
        /// RightToLeft
        /// </summary>
        RightToLeft = 1,

        // No direction of its own: the text takes its container's.
        Inherit = -1
    }
}
