namespace Zaldaren.Replay.Model.Media.Capture
{
    /// <summary>
    /// The screen, webcams and microphones a session can record from.
    /// </summary>
    public interface ICaptureDeviceEnumerator
    {
    }
}
