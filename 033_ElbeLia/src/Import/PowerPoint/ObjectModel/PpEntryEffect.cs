/*
 * Entry and transition effect codes, with 0 for none and -2 for mixed. The other values come in
 * blocks of 256. Each family starts at a multiple of 256 plus 1, and its direction or variant
 * members count up from there, so integer division by 256 groups related members.
 */
namespace ElbeLia.Import.PowerPoint.ObjectModel;


public enum PpEntryEffect
{
    ppEffectMixed = -2,

    ppEffectNone = 0,

    ppEffectCut = 257,

    ppEffectCutThroughBlack = 258,

    ppEffectRandom = 513,

    ppEffectBlindsHorizontal = 769,

    ppEffectBlindsVertical = 770,

    ppEffectCheckerboardAcross = 1025,

    ppEffectCheckerboardDown = 1026,

    /// <summary>
    /// Cover block: 1281 = 5 × 256 + 1, and its eight directions run from 1281 to 1288. The uncover
    /// block at 2049 follows the same direction order.
    /// </summary>
    ppEffectCoverLeft = 1281,

    ppEffectCoverUp = 1282,

    ppEffectCoverRight = 1283,

    ppEffectCoverDown = 1284,

    ppEffectCoverLeftUp = 1285,

    ppEffectCoverRightUp = 1286,

    ppEffectCoverLeftDown = 1287,

    ppEffectCoverRightDown = 1288,

    ppEffectDissolve = 1537,

    ppEffectFade = 1793,

    ppEffectUncoverLeft = 2049,

    ppEffectUncoverUp = 2050,

    ppEffectUncoverRight = 2051,

    ppEffectUncoverDown = 2052,

    ppEffectUncoverLeftUp = 2053,

    ppEffectUncoverRightUp = 2054,

    ppEffectUncoverLeftDown = 2055,

    ppEffectUncoverRightDown = 2056,

    ppEffectRandomBarsHorizontal = 2305,

    ppEffectRandomBarsVertical = 2306,

    ppEffectStripsUpLeft = 2561,

    ppEffectStripsUpRight = 2562,

    ppEffectStripsDownLeft = 2563,

    ppEffectStripsDownRight = 2564,

    ppEffectStripsLeftUp = 2565,

    ppEffectStripsRightUp = 2566,

    ppEffectStripsLeftDown = 2567,

    ppEffectStripsRightDown = 2568,

    ppEffectWipeLeft = 2817,

    ppEffectWipeUp = 2818,

    ppEffectWipeRight = 2819,

    ppEffectWipeDown = 2820,

    ppEffectBoxOut = 3073,

    ppEffectBoxIn = 3074,

    /// <summary>
    /// Block 13 holds more than one family: fly, peek, crawl, zoom, stretch, swivel and spiral
    /// share it, running from 3329 to 3357 (13 × 256 + 29).
    /// </summary>
    ppEffectFlyFromLeft = 3329,

    ppEffectFlyFromTop = 3330,

    ppEffectFlyFromRight = 3331,

    ppEffectFlyFromBottom = 3332,

    ppEffectFlyFromTopLeft = 3333,

    ppEffectFlyFromTopRight = 3334,

    ppEffectFlyFromBottomLeft = 3335,

    ppEffectFlyFromBottomRight = 3336,

    ppEffectPeekFromLeft = 3337,

    ppEffectPeekFromDown = 3338,

    ppEffectPeekFromRight = 3339,

    ppEffectPeekFromUp = 3340,

    ppEffectCrawlFromLeft = 3341,

    ppEffectCrawlFromUp = 3342,

    ppEffectCrawlFromRight = 3343,

    ppEffectCrawlFromDown = 3344,

    ppEffectZoomIn = 3345,

    ppEffectZoomInSlightly = 3346,

    ppEffectZoomOut = 3347,

    ppEffectZoomOutSlightly = 3348,

    ppEffectZoomCenter = 3349,

    ppEffectZoomBottom = 3350,

    ppEffectStretchAcross = 3351,

    ppEffectStretchLeft = 3352,

    ppEffectStretchUp = 3353,

    ppEffectStretchRight = 3354,

    ppEffectStretchDown = 3355,

    ppEffectSwivel = 3356,

    ppEffectSpiral = 3357,

    ppEffectSplitHorizontalOut = 3585,

    ppEffectSplitHorizontalIn = 3586,

    ppEffectSplitVerticalOut = 3587,

    ppEffectSplitVerticalIn = 3588,

    /// <summary>
    /// Block 15 starts at 3841 and is contiguous through 3861, then jumps to 3888 for warp and 3954
    /// for morph, so these values do not form a dense range.
    /// </summary>
    ppEffectFlashOnceFast = 3841,

    ppEffectFlashOnceMedium = 3842,

    ppEffectFlashOnceSlow = 3843,

    ppEffectAppear = 3844,

    ppEffectCircleOut = 3845,

    ppEffectDiamondOut = 3846,

    ppEffectCombHorizontal = 3847,

    ppEffectCombVertical = 3848,

    ppEffectFadeSmoothly = 3849,

    ppEffectNewsflash = 3850,

    ppEffectPlusOut = 3851,

    ppEffectPushDown = 3852,

    ppEffectPushLeft = 3853,

    ppEffectPushRight = 3854,

    ppEffectPushUp = 3855,

    ppEffectWedge = 3856,

    ppEffectWheel1Spoke = 3857,

    ppEffectWheel2Spokes = 3858,

    ppEffectWheel3Spokes = 3859,

    ppEffectWheel4Spokes = 3860,

    ppEffectWheel8Spokes = 3861,

    ppEffectWarpIn = 3888,

    ppEffectWarpOut = 3889,

    ppEffectMorphObjects = 3954,

    ppEffectMorphWords = 3955,

    ppEffectMorphChars = 3956,
}
