namespace Zaldaren.Replay.Model.Media.Capture
{
    /// <summary>
    /// A device giving pictures: the screen or a webcam.
    /// </summary>
    public interface IVideoCaptureDevice : ICaptureDevice
    {
    }
}
