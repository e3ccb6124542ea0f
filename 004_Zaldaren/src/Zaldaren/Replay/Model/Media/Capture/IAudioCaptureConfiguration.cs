namespace Zaldaren.Replay.Model.Media.Capture
{
    /// <summary>
    /// The sound format an audio device records in.
    /// </summary>
    public interface IAudioCaptureConfiguration
    {
    }
}
