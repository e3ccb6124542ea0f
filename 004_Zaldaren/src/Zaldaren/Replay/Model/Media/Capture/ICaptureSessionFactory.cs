namespace Zaldaren.Replay.Model.Media.Capture
{
    /// <summary>
    /// Makes recording sessions.
    /// </summary>
    public interface ICaptureSessionFactory
    {
        ICaptureSession CreateCaptureSession();
    }
}
