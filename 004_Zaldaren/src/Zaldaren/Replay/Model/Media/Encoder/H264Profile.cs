namespace Zaldaren.Replay.Model.Media.Encoder
{
    /// <summary>
    /// The H.264 profile an encode uses.
    /// </summary>
    public enum H264Profile
    {
        Baseline,
        Main,
        High,
    }
}
