namespace Zaldaren.Replay.Model.Media
{
    /// <summary>
    /// The speakers an audio stream carries; the values are FFmpeg's channel masks, so the count of
    /// set bits is the channel count.
    /// </summary>
    public enum AudioChannelLayout : ulong
    {
        Mono = 0x4,
        Stereo = 0x3,
    }
}
