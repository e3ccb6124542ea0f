namespace Zaldaren.Replay.Model.Media.Capture
{
    /// <summary>
    /// The state a recording session is in (the engine names none of its values).
    /// </summary>
    public enum RecordingSessionState
    {
    }
}
