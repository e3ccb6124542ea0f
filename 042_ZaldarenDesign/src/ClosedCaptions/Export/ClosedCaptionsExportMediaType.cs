/*
 * Kind of media a caption export target belongs to: audio or video.
 */
namespace Zaldaren.Design.ClosedCaptions.Export
{
    public enum ClosedCaptionsExportMediaType
    {
        Audio,
        Video
    }
}
