namespace Zaldaren.Replay.Model.Media.Encoder
{
    /// <summary>
    /// The codec an encode writes its pictures with.
    /// </summary>
    public enum VideoCodec
    {
        H264,
        Mpeg2,
    }
}
