using System.Xml.Serialization;
using Zaldaren.Attributes;

namespace Zaldaren.Enums
{
    /// <summary>
    /// Represents the amount or total number of the different types of pixels that make up the shading of a pattern.
    /// 
    /// 
    /// These pattern values indicate that the percentage of the pixels
    ///                 are the foreground color or set to 1. The remaining percentage (i.e.
    ///                 100% - foreground percentage) is the background color or set to 0.
    /// </summary>
    /// <remarks>
    /// Underlying enum values obtained from the Shape class
    /// </remarks>
    [LocalizableDescription(typeof(PatternTypeInfo))]
    public enum PatternType
    {
        /// <summary>
        /// Default
        /// </summary>
        [XmlEnum("def")]
        Default = 0,

        /// <summary>
        /// Cover 5% of the pixels with the foreground color.
        /// </summary>
        [XmlEnum("pct5")]
        FivePercent = 1,

        /// <summary>
        /// Cover 10% of the pixels with the foreground color.
        /// </summary>
        [XmlEnum("pct10")]
        TenPercent = 2,

        /// <summary>
        /// Cover 20% of the pixels with the foreground color.
        /// </summary>
        [XmlEnum("pct20")]
        TwentyPercent = 3,

        /// <summary>
        /// Cover 25% of the pixels with the foreground color.
        /// </summary>
        [XmlEnum("pct25")]
        TwentyFivePercent = 4,

        /// <summary>
        /// Cover 30% of the pixels with the foreground color.
        /// </summary>
        [XmlEnum("pct30")]
        ThirtyPercent = 5,

        /// <summary>
        /// Cover 40% of the pixels with the foreground color.
        /// </summary>
        [XmlEnum("pct40")]
        FourtyPercent = 6,

        /// <summary>
        /// Cover 50% of the pixels with the foreground color.
        /// </summary>
        [XmlEnum("pct50")]
        FiftyPercent = 7,

        /// <summary>
        /// Cover 60% of the pixels with the foreground color.
        /// </summary>
        [XmlEnum("pct60")]
        SixtyPercent = 8,

        /// <summary>
        /// Cover 70% of the pixels with the foreground color.
        /// </summary>
        [XmlEnum("pct70")]
        SeventyPercent = 9,

        /// <summary>
        /// Cover 75% of the pixels with the foreground color.
        /// </summary>
        [XmlEnum("pct75")]
        SeventyFivePercent = 10,

        /// <summary>
        /// Cover 80% of the pixels with the foreground color.
        /// </summary>
        [XmlEnum("pct80")]
        EightyPercent = 11,

        /// <summary>
        /// Cover 90% of the pixels with the foreground color.
        /// </summary>
        [XmlEnum("pct90")]
        NintyPercent = 12,

        /// <summary>
        /// Light downward diagonal.
        /// </summary>
        [XmlEnum("ltDnDiag")]
        LightDownwardDiagonal = 13,

        /// <summary>
        /// Light upward diagonal.
        /// </summary>
        [XmlEnum("ltUpDiag")]
        LightUpwardDiagonal = 14,

        /// <summary>
        /// Dark downward diagonal.
        /// </summary>
        [XmlEnum("dkDnDiag")]
        DarkDownwardDiagonal = 15,

        /// <summary>
        /// Dark upward diagonal.
        /// </summary>
        [XmlEnum("dkUpDiag")]
        DarkUpwardDiagonal = 16,

        /// <summary>
        /// Wide downward diagonal.
        /// </summary>
        [XmlEnum("wdDnDiag")]
        WideDownwardDiagonal = 17,

        /// <summary>
        /// Wide upward diagonal.
        /// </summary>
        [XmlEnum("wdUpDiag")]
        WideUpwardDiagonal = 18,

        /// <summary>
        /// Light Vertical
        /// </summary>
        [XmlEnum("ltVert")]
        LightVertical = 19,

        /// <summary>
        /// Light Horizontal
        /// </summary>
        [XmlEnum("ltHorz")]
        LightHorizontal = 20,

        /// <summary>
        /// Narrow Vertical
        /// </summary>
        [XmlEnum("narVert")]
        NarrowVertical = 21,

        /// <summary>
        /// Narrow Horizontal
        /// </summary>
        [XmlEnum("narHorz")]
        NarrowHorizontal = 22,

        /// <summary>
        /// Dark Vertical
        /// </summary>
        [XmlEnum("dkVert")]
        DarkVertical = 23,

        /// <summary>
        /// Dark Horizontal
        /// </summary>
        [XmlEnum("dkHorz")]
        DarkHorizontal = 24,

        /// <summary>
        /// Dashed Downwards Diagonal
        /// </summary>
        [XmlEnum("dashDnDiag")]
        DashedDownwardDiagonal = 25,

        /// <summary>
        /// Dashed Upwards Diagonal
        /// </summary>
        [XmlEnum("dashUpDiag")]
        DashedUpwardDiagonal = 26,

        /// <summary>
        /// Dashed Horizontal
        /// </summary>
        [XmlEnum("horz")]
        DashedHorizontal = 27,

        /// <summary>
        /// Dashed Vertical
        /// </summary>
        [XmlEnum("vert")]
        DashedVertical = 28,

        /// <summary>
        /// Small Confetti
        /// </summary>
        [XmlEnum("smConfetti")]
        SmallConfetti = 29,

        /// <summary>
        /// Large confetti
        /// </summary>
        [XmlEnum("lgConfetti")]
        LargeConfetti = 30,

        /// <summary>
        /// Zig Zag
        /// </summary>
        [XmlEnum("zigZag")]
        ZigZag = 31,

        /// <summary>
        /// Wave
        /// </summary>
        [XmlEnum("wave")]
        Wave = 32,

        /// <summary>
        /// Diagonal Brick
        /// </summary>
        [XmlEnum("diagBrick")]
        DiagonalBrick = 33,

        /// <summary>
        /// Horizontal Brick
        /// </summary>
        [XmlEnum("horzBrick")]
        HorizontalBrick = 34,

        /// <summary>
        /// Weave
        /// </summary>
        [XmlEnum("weave")]
        Weave = 35,

        /// <summary>
        /// Plaid
        /// </summary>
        [XmlEnum("plaid")]
        Plaid = 36,

        /// <summary>
        /// Divot
        /// </summary>
        [XmlEnum("divot")]
        Divot = 37,

        /// <summary>
        /// Dotted Grid
        /// </summary>
        [XmlEnum("dotGrid")]
        DottedGrid = 38,

        /// <summary>
        /// Dotted Diamond
        /// </summary>
        [XmlEnum("dotDmnd")]
        DottedDiamond = 39,

        /// <summary>
        /// Shingle
        /// </summary>
        [XmlEnum("shingle")]
        Shingle = 40,

        /// <summary>
        /// Trellis
        /// </summary>
        [XmlEnum("trellis")]
        Trellis = 41,

        /// <summary>
        /// Sphere
        /// </summary>
        [XmlEnum("sphere")]
        Sphere = 42,

        /// <summary>
        /// Small Grid
        /// </summary>
        [XmlEnum("smGrid")]
        SmallGrid = 43,

        /// <summary>
        /// Large Grid
        /// </summary>
        [XmlEnum("lgGrid")]
        LargeGrid = 44,

        /// <summary>
        /// Small Checker Board
        /// </summary>
        [XmlEnum("smCheck")]
        SmallCheckerBoard = 45,

        /// <summary>
        /// Large Checker Board
        /// </summary>
        [XmlEnum("lgCheck")]
        LargeCheckerBoard = 46,

        /// <summary>
        /// Hollow Diamond
        /// </summary>
        [XmlEnum("openDmnd")]
        OutlinedDiamond = 47,

        /// <summary>
        /// Diamond
        /// </summary>
        [XmlEnum("solidDmnd")]
        SolidDiamond = 48
    }
}
