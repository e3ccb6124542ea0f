namespace Zaldaren.Replay.Model.Media.Capture
{
    /// <summary>
    /// A device giving sound: a microphone or the speakers.
    /// </summary>
    public interface IAudioCaptureDevice : ICaptureDevice
    {
    }
}
