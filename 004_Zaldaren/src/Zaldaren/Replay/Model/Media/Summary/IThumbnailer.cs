namespace Zaldaren.Replay.Model.Media.Summary
{
    /// <summary>
    /// Gives thumbnails of a video stream over a time range.
    /// </summary>
    public interface IThumbnailer
    {
    }
}
