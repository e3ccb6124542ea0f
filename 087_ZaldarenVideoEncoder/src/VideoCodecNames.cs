/*
 * Public lowercase codec identifiers; as consts, their values are compiled into any assembly that
 * references them.
 */
namespace Zaldaren.Video.Encoder;
public static class VideoCodecNames
{
    public const string Vp9 = "vp9";
    public const string Wmv2 = "wmv2";
    public const string H264 = "h264";
}
