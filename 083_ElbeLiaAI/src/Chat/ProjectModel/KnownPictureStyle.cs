namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// Named Storyline picture styles for a picture's <c>PictureStyle</c> (0–10).
/// </summary>
internal enum KnownPictureStyle
{
    /// <summary>
    /// The documented range is 0–10 and the values are contiguous. A new style would widen the
    /// range stated in the summary.
    /// </summary>
    NoStyle = 0,
    CenterShadowRectangle = 1,
    SimpleFrameWhite = 2,
    ModerateFrameWhite = 3,
    BeveledMatteWhite = 4,
    PerspectiveShadowWhite = 5,
    SimpleFrameBlack = 6,
    ModerateFrameBlack = 7,
    ReflectedRectangle = 8,
    ReflectedRoundedRectangle = 9,
    SoftEdgeRectangle = 10,
}
