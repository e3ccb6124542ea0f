/*
 * Animation direction values with explicit integers that run without gaps from 0 to 44, so a
 * stored number maps straight to a member. A cast from an int outside that range still gives a
 * value but names no member, and Enum.IsDefined can test for that.
 */
namespace ElbeLia.Import.PowerPoint.ObjectModel
{
    /// <summary>
    /// Specifies animation options that determine if movement is from left to right, top to bottom, and so on.
    /// </summary>
    public enum MsoAnimDirection
    {
        /// <summary>
        /// As the zero value, None is what an unassigned field of this type holds.
        /// </summary>
        msoAnimDirectionNone = 0, 
        /// <summary>
        /// Values 1 to 4 are the four sides, in clockwise order starting from Up.
        /// </summary>
        msoAnimDirectionUp = 1,
        msoAnimDirectionRight = 2, 
        msoAnimDirectionDown = 3, 
        msoAnimDirectionLeft = 4, 
        msoAnimDirectionOrdinalMask = 5,
        /// <summary>
        /// Values 6 to 9 are the diagonals, again clockwise, starting from UpLeft.
        /// </summary>
        msoAnimDirectionUpLeft = 6, 
        msoAnimDirectionUpRight = 7, 
        msoAnimDirectionDownRight = 8, 
        msoAnimDirectionDownLeft = 9,
        /// <summary>
        /// Values 10 to 15 are edges and then corners, with the corners clockwise from TopLeft.
        /// </summary>
        msoAnimDirectionTop = 10,
        msoAnimDirectionBottom = 11,
        msoAnimDirectionTopLeft = 12, 
        msoAnimDirectionTopRight = 13,
        msoAnimDirectionBottomRight = 14, 
        msoAnimDirectionBottomLeft = 15,
        msoAnimDirectionHorizontal = 16,
        msoAnimDirectionVertical = 17,
        msoAnimDirectionAcross = 18,
        msoAnimDirectionIn = 19,
        msoAnimDirectionOut = 20,
        msoAnimDirectionClockwise = 21,
        msoAnimDirectionCounterclockwise = 22,
        msoAnimDirectionHorizontalIn = 23, 
        msoAnimDirectionHorizontalOut = 24,
        msoAnimDirectionVerticalIn = 25, 
        msoAnimDirectionVerticalOut = 26,
        msoAnimDirectionSlightly = 27,
        msoAnimDirectionCenter = 28,
        msoAnimDirectionInSlightly = 29, 
        msoAnimDirectionInCenter = 30,
        msoAnimDirectionInBottom = 31, 
        msoAnimDirectionOutSlightly = 32, 
        msoAnimDirectionOutCenter = 33, 
        msoAnimDirectionOutBottom = 34,
        /// <summary>
        /// Values 35 to 40 name font styles rather than directions of movement.
        /// </summary>
        msoAnimDirectionFontBold = 35, 
        msoAnimDirectionFontItalic = 36, 
        msoAnimDirectionFontUnderline = 37, 
        msoAnimDirectionFontStrikethrough = 38, 
        msoAnimDirectionFontShadow = 39,
        msoAnimDirectionFontAllCaps = 40, 
        msoAnimDirectionInstant = 41, 
        msoAnimDirectionGradual = 42, 
        /// <summary>
        /// The last two values, 43 and 44, pair a clockwise cycle with a counterclockwise one.
        /// </summary>
        msoAnimDirectionCycleClockwise = 43, 
        msoAnimDirectionCycleCounterclockwise = 44,
    }
}
