/*
 * Fixed player command strings, all upper case with underscores. All but SlideInComplete start
 * with PREVIEW_. Because they are public const, each value is copied into calling assemblies when
 * those compile, so changing a value means rebuilding them.
 */
namespace Zaldaren.Player;

public static class PlayerCommand
{
    public const string PreviewCloseAllWebobject = "PREVIEW_CLOSE_ALL_WEBOBJECT";
    public const string PreviewCloseWnd = "PREVIEW_CLOSE_WND";
    public const string PreviewClicked = "PREVIEW_CLICKED";
    /// <summary>
    /// The value runs EMAILTO together, unlike PREVIEW_EMAIL_RESULTS below.
    /// </summary>
    public const string PreviewEmailTo = "PREVIEW_EMAILTO";
    public const string PreviewEmailResults = "PREVIEW_EMAIL_RESULTS";
    public const string PreviewFrameReady = "PREVIEW_FRAME_READY";
    public const string PreviewOpenSwf = "PREVIEW_OPEN_SWF";
    public const string PreviewOpenUrl = "PREVIEW_OPEN_URL";
    public const string PreviewOpenVideo = "PREVIEW_OPEN_VIDEO";
    public const string PreviewOpenWebobject = "PREVIEW_OPEN_WEBOBJECT";
    public const string PreviewPrintResults = "PREVIEW_PRINT_RESULTS";
    public const string PreviewPrintSlide = "PREVIEW_PRINT_SLIDE";
    public const string PreviewReplay = "PREVIEW_REPLAY";
    public const string PreviewSlideComplete = "PREVIEW_SLIDE_COMPLETE";
    public const string PreviewSlideInComplete = "PREVIEW_SLIDE_IN_COMPLETE";
    /// <summary>
    /// The value joins SLIDELAYER into one word.
    /// </summary>
    public const string PreviewSlideLayerComplete = "PREVIEW_SLIDELAYER_COMPLETE";
    public const string PreviewSlideMissing = "PREVIEW_SLIDE_MISSING";
    public const string PreviewZoomImage = "PREVIEW_ZOOM_IMAGE";
    /// <summary>
    /// This value has no PREVIEW_ prefix, so it is a different string from PreviewSlideInComplete.
    /// </summary>
    public const string SlideInComplete = "SLIDE_IN_COMPLETE";
    /// <summary>
    /// The value is the short form PIP, not the name's full words.
    /// </summary>
    public const string PreviewPictureInPicture = "PREVIEW_PIP";
    public const string PreviewFullScreen = "PREVIEW_FULLSCREEN";
}
