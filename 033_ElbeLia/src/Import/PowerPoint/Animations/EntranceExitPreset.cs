/*
 * Maps entrance and exit animation names to explicit integer preset values. Most names cover both
 * directions of one effect.
 */
namespace ElbeLia.Import.PowerPoint.Animations;

// ReSharper disable InconsistentNaming
// Reference: http://msdn.microsoft.com/en-us/library/documentformat.openxml.presentation.animateeffecttransition.aspx
internal enum EntranceExitPreset
{
    /// <summary>
    /// The values are not contiguous. ShapeCircle here is 6, while MotionPathPreset.ShapeCircle is
    /// 1, so the two enums must never be cast into each other.
    /// </summary>
    AppearDisappear = 1,
    Bounce = 26,
    Fade = 10,
    FloatInOutDown = 47,
    FloatInOutUp = 42,
    FlyInOut = 2,
    GrowShrinkAndTurn = 31,
    RandomBars = 14,
    ShapeBox = 4,
    ShapeCircle = 6,
    ShapeDiamond = 8,
    ShapePlus = 13,
    Split = 16,
    Swivel = 45,
    Wheel = 21,
    Wipe = 22,
    Zoom = 53
}
