/*
 * Track bar parts and states with explicit values: don't-care 0, root 1, Track and TrackVert at 2
 * and 3, six thumb blocks from 4 to 33, then ThumbTics and ThumbTicsVert at 34 and 35.
 */
namespace Zaldaren.Windows.Forms.VisualStyles
{
    public enum ThemedTrackBar
    {
        TrackBarDontCare = 0,
        TrackBarRoot = 1,
        Track = 2,
        TrackVert = 3,
        /// <summary>
        /// Each thumb block has five states, normal, hot, pressed, focused, disabled: plain 4 to 8,
        /// Bottom 9 to 13, Top 14 to 18, Vert 19 to 23, Left 24 to 28, Right 29 to 33.
        /// </summary>
        ThumbNormal = 4,
        ThumbHot = 5,
        ThumbPressed = 6,
        ThumbFocused = 7,
        ThumbDisabled = 8,
        ThumbBottomNormal = 9,
        ThumbBottomHot = 10,
        ThumbBottomPressed = 11,
        ThumbBottomFocused = 12,
        ThumbBottomDisabled = 13,
        ThumbTopNormal = 14,
        ThumbTopHot = 15,
        ThumbTopPressed = 16,
        ThumbTopFocused = 17,
        ThumbTopDisabled = 18,
        ThumbVertNormal = 19,
        ThumbVertHot = 20,
        ThumbVertPressed = 21,
        ThumbVertFocused = 22,
        ThumbVertDisabled = 23,
        ThumbLeftNormal = 24,
        ThumbLeftHot = 25,
        ThumbLeftPressed = 26,
        ThumbLeftFocused = 27,
        ThumbLeftDisabled = 28,
        ThumbRightNormal = 29,
        ThumbRightHot = 30,
        ThumbRightPressed = 31,
        ThumbRightFocused = 32,
        ThumbRightDisabled = 33,
        ThumbTics = 34,
        ThumbTicsVert = 35,
    }
}
