/*
 * Fill-pattern codes covering every integer from 1 to 54 plus -2 for mixed, 55 members in all.
 * Members are declared alphabetically rather than by value, so declaration order says nothing
 * about the numbers. Every value is explicit, so moving a member is harmless, but a new member
 * must take an unused number.
 */
namespace ElbeLia.Import.PowerPoint.ObjectModel;

public enum MsoPatternType
{
    msoPattern10Percent = 2,

    msoPattern20Percent = 3,

    msoPattern25Percent = 4,

    msoPattern30Percent = 5,

    msoPattern40Percent = 6,

    msoPattern50Percent = 7,

    /// <summary>
    /// Declared after 50 percent because of the alphabetical order, yet it holds 1: the twelve
    /// percent patterns take 1 to 12 in rising percent, with 5 percent at 1 and 90 percent at 12.
    /// </summary>
    msoPattern5Percent = 1,

    msoPattern60Percent = 8,

    msoPattern70Percent = 9,

    msoPattern75Percent = 10,

    msoPattern80Percent = 11,

    msoPattern90Percent = 12,

    msoPatternCross = 51,

    msoPatternDarkDownwardDiagonal = 15,

    msoPatternDarkHorizontal = 13,

    msoPatternDarkUpwardDiagonal = 16,

    msoPatternDarkVertical = 14,

    msoPatternDashedDownwardDiagonal = 28,

    msoPatternDashedHorizontal = 32,

    msoPatternDashedUpwardDiagonal = 27,

    msoPatternDashedVertical = 31,

    msoPatternDiagonalBrick = 40,

    msoPatternDiagonalCross = 54,

    msoPatternDivot = 46,

    msoPatternDottedDiamond = 24,

    msoPatternDottedGrid = 45,

    msoPatternDownwardDiagonal = 52,

    msoPatternHorizontal = 49,

    msoPatternHorizontalBrick = 35,

    msoPatternLargeCheckerBoard = 36,

    msoPatternLargeConfetti = 33,

    msoPatternLargeGrid = 34,

    msoPatternLightDownwardDiagonal = 21,

    msoPatternLightHorizontal = 19,

    msoPatternLightUpwardDiagonal = 22,

    msoPatternLightVertical = 20,

    /// <summary>
    /// The only negative member. Enum.GetValues sorts by unsigned value, so it comes after 54
    /// there.
    /// </summary>
    msoPatternMixed = -2,

    msoPatternNarrowHorizontal = 30,

    msoPatternNarrowVertical = 29,

    msoPatternOutlinedDiamond = 41,

    msoPatternPlaid = 42,

    msoPatternShingle = 47,

    msoPatternSmallCheckerBoard = 17,

    msoPatternSmallConfetti = 37,

    msoPatternSmallGrid = 23,

    msoPatternSolidDiamond = 39,

    msoPatternSphere = 43,

    msoPatternTrellis = 18,

    msoPatternUpwardDiagonal = 53,

    msoPatternVertical = 50,

    msoPatternWave = 48,

    msoPatternWeave = 44,

    msoPatternWideDownwardDiagonal = 25,

    msoPatternWideUpwardDiagonal = 26,

    msoPatternZigZag = 38,
}
