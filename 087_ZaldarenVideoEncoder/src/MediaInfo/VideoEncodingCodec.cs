/*
 * Reports which codec a name denotes. h264 and vp9 need a case-insensitive exact match, wmv2 needs
 * only a prefix, and a null or blank name gives false for all three.
 */
namespace Zaldaren.Video.Encoder.MediaInfo
{
    using System;

    public class VideoEncodingCodec
    {
        private readonly string codec;

        public bool H264 => string.IsNullOrWhiteSpace(codec) ? false : codec.Equals("h264", StringComparison.OrdinalIgnoreCase);
        public bool Vp9 => string.IsNullOrWhiteSpace(codec) ? false : codec.Equals("vp9", StringComparison.OrdinalIgnoreCase);
        public bool Wmv2 => string.IsNullOrWhiteSpace(codec) ? false : codec.StartsWith("wmv2", StringComparison.InvariantCultureIgnoreCase);

        public VideoEncodingCodec(string codec)
        {
            this.codec = codec;
        }
    }
}
