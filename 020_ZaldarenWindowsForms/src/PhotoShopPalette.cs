/*
 * Numbers 122 palette colors from 0 to 121 with no gaps, grouped as basic hues, grays, black and
 * white, five tones of sixteen hues, then browns. Every value is written out, so adding or moving
 * a member cannot change the number of another.
 */
using Zaldaren.Attributes;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Enumeration of palette colors.
    /// </summary>
    [LocalizableDescription(typeof(PhotoShopPaletteInfo))]
    public enum PhotoShopPalette
    {
        /// <summary>
        /// Six RGB hues come first, 0 to 5.
        /// </summary>
        PalRgbRed = 0,
        PalRgbYellow = 1,
        PalRgbGreen = 2,
        PalRgbCyan = 3,
        PalRgbBlue = 4,
        PalRgbMagenta = 5,
        /// <summary>
        /// White sits between the RGB hues and the grays.
        /// </summary>
        PalWhite = 6,
        /// <summary>
        /// Grays from 10 to 50 percent in steps of 5 fill 7 to 15; the value is percent / 5 + 5, so
        /// 30 gives 11.
        /// </summary>
        Pal10Gray = 7,
        Pal15Gray = 8,
        Pal20Gray = 9,
        Pal25Gray = 10,
        Pal30Gray = 11,
        Pal35Gray = 12,
        Pal40Gray = 13,
        Pal45Gray = 14,
        Pal50Gray = 15,
        /// <summary>
        /// The same six hues in CMYK take 16 to 21.
        /// </summary>
        PalCmykRed = 16,
        PalCmykYellow = 17,
        PalCmykGreen = 18,
        PalCmykCyan = 19,
        PalCmykBlue = 20,
        PalCmykMagenta = 21,
        /// <summary>
        /// Grays 55 to 95 continue at 22 to 30, as percent / 5 + 11, so 70 gives 25.
        /// </summary>
        Pal55Gray = 22,
        Pal60Gray = 23,
        Pal65Gray = 24,
        Pal70Gray = 25,
        Pal75Gray = 26,
        Pal80Gray = 27,
        Pal85Gray = 28,
        Pal90Gray = 29,
        Pal95Gray = 30,
        PalBlack = 31,
        /// <summary>
        /// From here, five tones (Pastel, Light, Pure, Dark, Darker) each hold the same sixteen
        /// hues in one order, so a value is 32 + 16 * tone + hue.
        /// </summary>
        PalPastelRed = 32,
        PalPastelRedOrange = 33,
        PalPastelYellowOrange = 34,
        PalPastelYellow = 35,
        PalPastelPeaGreen = 36,
        PalPastelYellowGreen = 37,
        PalPastelGreen = 38,
        PalPastelGreenCyan = 39,
        PalPastelCyan = 40,
        PalPastelCyanBlue = 41,
        PalPastelBlue = 42,
        PalPastelBlueViolet = 43,
        PalPastelViolet = 44,
        PalPastelVioletMagenta = 45,
        PalPastelMagenta = 46,
        PalPastelMagentaRed = 47,
        PalLightRed = 48,
        PalLightRedOrange = 49,
        PalLightYellowOrange = 50,
        PalLightYellow = 51,
        PalLightPeaGreen = 52,
        PalLightYellowGreen = 53,
        PalLightGreen = 54,
        PalLightGreenCyan = 55,
        PalLightCyan = 56,
        PalLightCyanBlue = 57,
        PalLightBlue = 58,
        PalLightBlueViolet = 59,
        PalLightViolet = 60,
        PalLightVioletMagenta = 61,
        PalLightMagenta = 62,
        PalLightMagentaRed = 63,
        PalPureRed = 64,
        PalPureRedOrange = 65,
        PalPureYellowOrange = 66,
        PalPureYellow = 67,
        PalPurePeaGreen = 68,
        PalPureYellowGreen = 69,
        PalPureGreen = 70,
        PalPureGreenCyan = 71,
        PalPureCyan = 72,
        PalPureCyanBlue = 73,
        PalPureBlue = 74,
        PalPureBlueViolet = 75,
        PalPureViolet = 76,
        PalPureVioletMagenta = 77,
        PalPureMagenta = 78,
        PalPureMagentaRed = 79,
        /// <summary>
        /// Dark is tone 3 and Green is hue 6, so PalDarkGreen is 32 + 48 + 6 = 86.
        /// </summary>
        PalDarkRed = 80,
        PalDarkRedOrange = 81,
        PalDarkYellowOrange = 82,
        PalDarkYellow = 83,
        PalDarkPeaGreen = 84,
        PalDarkYellowGreen = 85,
        PalDarkGreen = 86,
        PalDarkGreenCyan = 87,
        PalDarkCyan = 88,
        PalDarkCyanBlue = 89,
        PalDarkBlue = 90,
        PalDarkBlueViolet = 91,
        PalDarkViolet = 92,
        PalDarkVioletMagenta = 93,
        PalDarkMagenta = 94,
        PalDarkMagentaRed = 95,
        PalDarkerRed = 96,
        PalDarkerRedOrange = 97,
        PalDarkerYellowOrange = 98,
        PalDarkerYellow = 99,
        PalDarkerPeaGreen = 100,
        PalDarkerYellowGreen = 101,
        PalDarkerGreen = 102,
        PalDarkerGreenCyan = 103,
        PalDarkerCyan = 104,
        PalDarkerCyanBlue = 105,
        PalDarkerBlue = 106,
        PalDarkerBlueViolet = 107,
        PalDarkerViolet = 108,
        PalDarkerVioletMagenta = 109,
        PalDarkerMagenta = 110,
        PalDarkerMagentaRed = 111,
        /// <summary>
        /// Cool browns run Pale to Darker at 112 to 116, and warm browns repeat that order at 117
        /// to 121.
        /// </summary>
        PalPaleCoolBrown = 112,
        PalLightCoolBrown = 113,
        PalMediumCoolBrown = 114,
        PalDarkCoolBrown = 115,
        PalDarkerCoolBrown = 116,
        PalPaleWarmBrown = 117,
        PalLightWarmBrown = 118,
        PalMediumWarmBrown = 119,
        PalDarkWarmBrown = 120,
        PalDarkerWarmBrown = 121
    }
}
