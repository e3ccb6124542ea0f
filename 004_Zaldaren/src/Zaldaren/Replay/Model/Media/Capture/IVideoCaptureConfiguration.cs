namespace Zaldaren.Replay.Model.Media.Capture
{
    /// <summary>
    /// The picture format a video device records in.
    /// </summary>
    public interface IVideoCaptureConfiguration
    {
    }
}
