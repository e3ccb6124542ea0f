namespace Zaldaren.Enums
{
    /// <summary>
    /// The visual style of the mask (reflects the Playhead masks).
    /// </summary>
    /// <remarks>
    /// Underlying enum values obtained from the Mask class
    /// </remarks>
    public enum MaskType
    {
        /// <summary>
        /// Blinds
        /// </summary>
        Blinds = 1,

        /// <summary>
        /// Box
        /// </summary>
        Box = 2,

        /// <summary>
        /// Checkerboard
        /// </summary>
        Checkerboard = 3,

        /// <summary>
        /// Circle
        /// </summary>
        Circle = 4,

        /// <summary>
        /// Diamond
        /// </summary>
        Diamond = 5,

        /// <summary>
        /// Dissolve
        /// </summary>
        Dissolve = 6,

        /// <summary>
        /// Full
        /// </summary>
        Full = 7,

        /// <summary>
        /// Plus
        /// </summary>
        Plus = 8,

        /// <summary>
        /// Split
        /// </summary>
        Split = 9,

        /// <summary>
        /// Wedge
        /// </summary>
        Wedge = 10,

        /// <summary>
        /// Wheel
        /// </summary>
        Wheel = 11,

        /// <summary>
        /// Wipe
        /// </summary>
        Wipe = 12,

        /// <summary>
        /// Strips
        /// </summary>
        Strips = 13,

        /// <summary>
        /// RandomBars
        /// </summary>
        RandomBars = 14,

        /// <summary>
        /// Comb
        /// </summary>
        Comb = 15,
        HeartReveal = 16,
        HorizontalPill = 17,
        Hexagon = 18,
        Octagon = 19,
        StarFivePoint = 20,
        Rectangle = 21,
        Pentagon = 22,
        SpikedStar = 23,
        Square = 24,
        SquareDiamond = 25,
        Triangle = 26,
        VerticalPill = 27,
    }
}
