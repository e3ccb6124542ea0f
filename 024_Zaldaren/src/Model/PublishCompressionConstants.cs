namespace Zaldaren.Model;

/// <summary>
/// The values the publish compression settings offer.
/// </summary>
public static class PublishCompressionConstants
{
    /// <summary>
    /// The audio bitrates (kbit/s) a publish can encode MP3 at, lowest first: the compression
    /// slider is an index into them, and a stored bitrate must be one of them (56 is the default).
    /// </summary>
    public static readonly int[] AudioQualityBitrates = { 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 };
}
