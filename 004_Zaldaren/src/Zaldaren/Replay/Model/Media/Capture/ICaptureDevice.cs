namespace Zaldaren.Replay.Model.Media.Capture
{
    /// <summary>
    /// A device a session can record from.
    /// </summary>
    public interface ICaptureDevice : System.IDisposable
    {
    }
}
