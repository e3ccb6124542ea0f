namespace Zaldaren.Replay.Model.Media.Capture
{
    /// <summary>
    /// A recording session: its devices, its preview and its recording.
    /// </summary>
    public interface ICaptureSession
    {
    }
}
