/*
 * Enumerates fill pattern kinds (a default, percentage fills and hatch or shape patterns) for XML
 * serialization. Each member's XmlEnum attribute gives the exact text XmlSerializer writes and
 * expects for it, so the XML uses these short tokens rather than the member names. The class-level
 * attribute links the enum to PatternTypeInfo.
 */
using System.Xml.Serialization;

using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums {
    [LocalizableDescription(typeof(PatternTypeInfo))]
    public enum PatternType {
        /// <summary>
        /// No member has an explicit number, so Default is 0 and is also the value of an unset
        /// PatternType field. Each later member counts up by one in declaration order.
        /// </summary>
        [XmlEnum("def")]
        Default,
        [XmlEnum("pct5")]
        FivePercent,
        [XmlEnum("pct10")]
        TenPercent,
        [XmlEnum("pct20")]
        TwentyPercent,
        [XmlEnum("pct25")]
        TwentyFivePercent,
        [XmlEnum("pct30")]
        ThirtyPercent,
        [XmlEnum("pct40")]
        FourtyPercent,
        [XmlEnum("pct50")]
        FiftyPercent,
        [XmlEnum("pct60")]
        SixtyPercent,
        [XmlEnum("pct70")]
        SeventyPercent,
        [XmlEnum("pct75")]
        SeventyFivePercent,
        [XmlEnum("pct80")]
        EightyPercent,
        [XmlEnum("pct90")]
        NintyPercent,
        [XmlEnum("ltDnDiag")]
        LightDownwardDiagonal,
        [XmlEnum("ltUpDiag")]
        LightUpwardDiagonal,
        [XmlEnum("dkDnDiag")]
        DarkDownwardDiagonal,
        [XmlEnum("dkUpDiag")]
        DarkUpwardDiagonal,
        [XmlEnum("wdDnDiag")]
        WideDownwardDiagonal,
        [XmlEnum("wdUpDiag")]
        WideUpwardDiagonal,
        [XmlEnum("ltVert")]
        LightVertical,
        [XmlEnum("ltHorz")]
        LightHorizontal,
        [XmlEnum("narVert")]
        NarrowVertical,
        [XmlEnum("narHoz")]
        NarrowHorizontal,
        [XmlEnum("dkVert")]
        DarkVertical,
        [XmlEnum("dkHorz")]
        DarkHorizontal,
        [XmlEnum("dashDnDiag")]
        DashedDownwardDiagonal,
        [XmlEnum("dashUpDiag")]
        DashedUpwardDiagonal,
        /// <summary>
        /// Tokens need not match member names: DashedHorizontal is stored as "horz". Reading
        /// matches the token text exactly, and XmlSerializer throws on an unknown token.
        /// </summary>
        [XmlEnum("horz")]
        DashedHorizontal,
        [XmlEnum("vert")]
        DashedVertical,
        [XmlEnum("smConfetti")]
        SmallConfetti,
        [XmlEnum("lgConfetti")]
        LargeConfetti,
        [XmlEnum("zigZag")]
        ZigZag,
        [XmlEnum("wave")]
        Wave,
        [XmlEnum("diagBrick")]
        DiagonalBrick,
        [XmlEnum("horzBrick")]
        HorizontalBrick,
        [XmlEnum("weave")]
        Weave,
        [XmlEnum("plaid")]
        Plaid,
        [XmlEnum("divot")]
        Divot,
        [XmlEnum("dotGrid")]
        DottedGrid,
        [XmlEnum("dotDmnd")]
        DottedDiamond,
        [XmlEnum("shingle")]
        Shingle,
        [XmlEnum("trellis")]
        Trellis,
        [XmlEnum("sphere")]
        Sphere,
        [XmlEnum("smGrid")]
        SmallGrid,
        [XmlEnum("lgGrid")]
        LargeGrid,
        [XmlEnum("smCheck")]
        SmallCheckerBoard,
        [XmlEnum("lgCheck")]
        LargeCheckerBoard,
        [XmlEnum("openDmnd")]
        OutlinedDiamond,
        /// <summary>
        /// SolidDiamond is the 49th member, value 48. Inserting a member earlier shifts numeric
        /// values, though the XML tokens stay the same.
        /// </summary>
        [XmlEnum("solidDmnd")]
        SolidDiamond
    }
}
