namespace Zaldaren.Replay.Model.Media.Encoder
{
    /// <summary>
    /// The H.264 encoder's speed preset, fastest first.
    /// </summary>
    public enum H264Preset
    {
        UltraFast,
        SuperFast,
        VeryFast,
        Faster,
        Fast,
        Medium,
        Slow,
        Slower,
        VerySlow,
    }
}
