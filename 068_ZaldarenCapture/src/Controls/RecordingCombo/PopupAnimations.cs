namespace Zaldaren.Capture.Controls.RecordingCombo;

using System;

/// <summary>
/// Identifies the type of animation to use for displaying a popup control.
/// </summary>
[Flags]
public enum PopupAnimations
{
    /// <summary>
    /// No animation is used for animating the display.
    /// </summary>
    None = 0,

    /// <summary>
    /// Animates the popup region from left to right. The AW_ACTIVATE or AW_HIDE flag must also be specified.
    /// </summary>
    LeftToRight = 0x00000001,

    /// <summary>
    /// Animates the popup region from right to left. The AW_ACTIVATE or AW_HIDE flag must also be specified.
    /// </summary>
    RightToLeft = 0x00000002,

    /// <summary>
    /// Animates the popup region from top to bottom. The AW_ACTIVATE or AW_HIDE flag must also be specified.
    /// </summary>
    TopToBottom = 0x00000004,

    /// <summary>
    /// Animates the popup region from bottom to top. The AW_ACTIVATE or AW_HIDE flag must also be specified.
    /// </summary>
    BottomToTop = 0x00000008,

    /// <summary>
    /// Animates the popup region from the pointer. The AW_ACTIVATE or AW_HIDE
    /// flag must also be specified.
    /// </summary>
    Center = 0x00000010,

    /// <summary>
    /// Animates the popup region by sliding. The AW_ACTIVATE or AW_HIDE flag must
    /// also be specified. Show, Hide flags, Center and Slide are mutually exclusive
    /// </summary>
    Slide = 0x00040000,

    /// <summary>
    /// Animates the popup region using a fade effect. The AW_CENTER flag must also be specified.
    /// </summary>
    Blend = 0x00080000,

    /// <summary>
    /// Animates the popup region by unrolling. The AW_ACTIVATE or AW_HIDE flag must also be specified.
    /// </summary>
    Roll = 0x00100000,
    /// <summary>
    /// SystemDefault is not one of the AW flag values listed above and has no animation meaning
    /// given here.
    /// </summary>
    SystemDefault = 0x00200000
}
