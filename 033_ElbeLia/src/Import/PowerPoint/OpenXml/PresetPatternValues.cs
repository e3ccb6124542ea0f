/*
 * Lists 54 fill-pattern kinds, each tied through a Description attribute to its short markup
 * token, with the numbers 0 through 53 each used exactly once. Members are declared in
 * alphabetical order of their names, but the numbers follow a separate grouping. Declaration order
 * and numeric order therefore disagree, and neither should be used to infer the other.
 */
namespace ElbeLia.Import.PowerPoint.OpenXml;

/// <summary>Defines the PresetPatternValues Type.</summary>
public enum PresetPatternValues
{
    /// <summary>
    /// Cross is declared first but holds 22, so the first declared member is not the lowest value.
    /// Enum.GetValues returns the members sorted by number, starting with Percent5, not in the
    /// order seen here.
    /// </summary>
    [System.ComponentModel.Description("cross")]
    Cross = 22,

    [System.ComponentModel.Description("dkDnDiag")]
    DarkDownwardDiagonal = 27,

    [System.ComponentModel.Description("dkHorz")]
    DarkHorizontal = 16,

    [System.ComponentModel.Description("dkUpDiag")]
    DarkUpwardDiagonal = 28,

    [System.ComponentModel.Description("dkVert")]
    DarkVertical = 17,

    [System.ComponentModel.Description("dashDnDiag")]
    DashedDownwardDiagonal = 31,

    [System.ComponentModel.Description("dashHorz")]
    DashedHorizontal = 20,

    [System.ComponentModel.Description("dashUpDiag")]
    DashedUpwardDiagonal = 32,

    [System.ComponentModel.Description("dashVert")]
    DashedVertical = 21,

    [System.ComponentModel.Description("diagBrick")]
    DiagonalBrick = 42,

    [System.ComponentModel.Description("diagCross")]
    DiagonalCross = 33,

    [System.ComponentModel.Description("divot")]
    Divot = 49,

    [System.ComponentModel.Description("dotGrid")]
    DotGrid = 38,

    [System.ComponentModel.Description("dotDmnd")]
    DottedDiamond = 45,

    [System.ComponentModel.Description("dnDiag")]
    DownwardDiagonal = 23,

    /// <summary>
    /// Horizontal (12) and Vertical (13) start the line patterns, which occupy 12 through 21, just
    /// before Cross at 22.
    /// </summary>
    [System.ComponentModel.Description("horz")]
    Horizontal = 12,

    [System.ComponentModel.Description("horzBrick")]
    HorizontalBrick = 41,

    [System.ComponentModel.Description("lgCheck")]
    LargeCheck = 35,

    [System.ComponentModel.Description("lgConfetti")]
    LargeConfetti = 40,

    [System.ComponentModel.Description("lgGrid")]
    LargeGrid = 37,

    [System.ComponentModel.Description("ltDnDiag")]
    LightDownwardDiagonal = 25,

    [System.ComponentModel.Description("ltHorz")]
    LightHorizontal = 14,

    [System.ComponentModel.Description("ltUpDiag")]
    LightUpwardDiagonal = 26,

    [System.ComponentModel.Description("ltVert")]
    LightVertical = 15,

    [System.ComponentModel.Description("narHorz")]
    NarrowHorizontal = 18,

    [System.ComponentModel.Description("narVert")]
    NarrowVertical = 19,

    [System.ComponentModel.Description("openDmnd")]
    OpenDiamond = 44,

    /// <summary>
    /// The percentage patterns hold 0 to 11 in ascending order of the percentage in their names:
    /// pct5 is 0, pct10 is 1, and so on up to pct90 at 11. Comparing values orders them by that
    /// percentage, even though the declarations place Percent5 after Percent40.
    /// </summary>
    [System.ComponentModel.Description("pct10")]
    Percent10 = 1,

    [System.ComponentModel.Description("pct20")]
    Percent20 = 2,

    [System.ComponentModel.Description("pct25")]
    Percent25 = 3,

    [System.ComponentModel.Description("pct30")]
    Percent30 = 4,

    [System.ComponentModel.Description("pct40")]
    Percent40 = 5,

    /// <summary>
    /// Percent5 is 0, which makes it the default of this type; an unset field reads as this pattern
    /// rather than as no pattern.
    /// </summary>
    [System.ComponentModel.Description("pct5")]
    Percent5 = 0,

    [System.ComponentModel.Description("pct50")]
    Percent50 = 6,

    [System.ComponentModel.Description("pct60")]
    Percent60 = 7,

    [System.ComponentModel.Description("pct70")]
    Percent70 = 8,

    [System.ComponentModel.Description("pct75")]
    Percent75 = 9,

    [System.ComponentModel.Description("pct80")]
    Percent80 = 10,

    [System.ComponentModel.Description("pct90")]
    Percent90 = 11,

    [System.ComponentModel.Description("plaid")]
    Plaid = 46,

    [System.ComponentModel.Description("shingle")]
    Shingle = 50,

    [System.ComponentModel.Description("smCheck")]
    SmallCheck = 34,

    [System.ComponentModel.Description("smConfetti")]
    SmallConfetti = 39,

    [System.ComponentModel.Description("smGrid")]
    SmallGrid = 36,

    [System.ComponentModel.Description("solidDmnd")]
    SolidDiamond = 43,

    [System.ComponentModel.Description("sphere")]
    Sphere = 47,

    [System.ComponentModel.Description("trellis")]
    Trellis = 52,

    [System.ComponentModel.Description("upDiag")]
    UpwardDiagonal = 24,

    [System.ComponentModel.Description("vert")]
    Vertical = 13,

    [System.ComponentModel.Description("wave")]
    Wave = 51,

    [System.ComponentModel.Description("weave")]
    Weave = 48,

    [System.ComponentModel.Description("wdDnDiag")]
    WideDownwardDiagonal = 29,

    [System.ComponentModel.Description("wdUpDiag")]
    WideUpwardDiagonal = 30,

    [System.ComponentModel.Description("zigZag")]
    ZigZag = 53
}
