namespace Zaldaren.Replay.Model.Media.Encoder
{
    /// <summary>
    /// The codec an encode writes its sound with.
    /// </summary>
    public enum AudioCodec
    {
        Aac,
        Flac,
    }
}
