namespace Zaldaren.Replay.Model.Media
{
    /// <summary>
    /// The storage of one audio sample; the values are FFmpeg's sample formats, so the two convert
    /// by a cast.
    /// </summary>
    public enum AudioSampleFormat
    {
        None = -1,
        U8 = 0,
        S16 = 1,
        S32 = 2,
        Float = 3,
        Double = 4,
    }
}
