namespace Zaldaren.Design
{
    /// <summary>
    /// The list of modes that controls the behavior of the stage.
    /// </summary>
    public enum StageMode
    {
        /// <summary>
        /// Only one mode is active at a time; Normal is the default value 0.
        /// </summary>
        Normal,
        Edit,
        Drawing,
        Cropping,
        Highlighting,
        SetTransparentColor,
        /// <summary>
        /// Once and Always pairs differ in whether the painter stays active after the first use.
        /// </summary>
        FormatPainterShapeOnce,
        FormatPainterShapeAlways,
        FormatPainterTextOnce,
        FormatPainterTextAlways,
        AnimationPainterShapeOnce,
        AnimationPainterShapeAlways,
    }
}
