/*
 * Wraps one probe stream entry whose codec type must be video. It reads size, aspect ratio, colour
 * fields and frame rate from that entry. Profile, codec and frame-rate objects are created on
 * first read and cached. Size takes display rotation into account, so it reports the dimensions as
 * displayed rather than as stored.
 */
namespace Zaldaren.Video.Encoder.MediaInfo
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using Zaldaren.Video.Encoder.FFProbe.Internal;

    public sealed class VideoStreamInfo : StreamInfoBase
    {
        public const string VideoCodecTypeString = "video";
        private const string DisplayMatrixSideDataType = "Display Matrix";

        /// <summary>
        /// Lazily created caches: each is built once from the stream entry, which never changes.
        /// </summary>
        private VideoEncodingProfile videoEncodingProfile;
        private VideoEncodingCodec? videoEncodingCodec;
        private double? frameRate;

        public override StreamTypeEnum StreamType => StreamTypeEnum.Video;

        public SizeF SampleAspectRatio
        {
            get
            {
                //see http://stackoverflow.com/a/19802093/450913
                if (string.IsNullOrEmpty(Stream.sample_aspect_ratio) || !Stream.sample_aspect_ratio.Contains(':', StringComparison.Ordinal))
                {
                    return new Size(1, 1);
                }

                var sampleAspects = Stream.sample_aspect_ratio.Split(':');
                // Only the first two parts are used, so "4:3:1" gives 4:3. Either part failing to
                // parse, which is done with current-culture rules, falls back to 1:1.
                if (sampleAspects.Length < 2 || !float.TryParse(sampleAspects[0], out var x) || !float.TryParse(sampleAspects[1], out var y))
                {
                    return new Size(1, 1);
                }

                return new SizeF(x, y);
            }
        }

        public Size Size
        {
            get
            {
                // Both width and height must be specified, otherwise the result is Size.Empty. For
                // example, stored 1920x1080 with rotation -90 gives 1080x1920.
                if (Stream.widthSpecified && Stream.heightSpecified)
                {
                    return HasQuarterTurnDisplayRotation()
                        ? new Size(Stream.height, Stream.width)
                        : new Size(Stream.width, Stream.height);
                }

                return Size.Empty;
            }
        }

        public VideoEncodingProfile VideoEncodingProfile => videoEncodingProfile ?? (videoEncodingProfile = new VideoEncodingProfile(Stream.profile));

        public VideoEncodingCodec VideoEncodingCodec => videoEncodingCodec ?? (videoEncodingCodec = new VideoEncodingCodec(Stream.codec_name));

        public string ColorPrimaries => Stream.color_primaries;

        public string ColorSpace => Stream.color_space;

        public string ColorTransfer => Stream.color_transfer;

        public string FrameFormat => Stream.pix_fmt;

        public float FrameRate
        {
            get
            {
                if (!frameRate.HasValue)
                {
                    // Computed once and cached as a double, then narrowed to float on every read.
                    frameRate = VideoFrameRateCalculator.Calculate(Stream);
                }

                return (float)frameRate.Value;
            }
        }

        public string FieldOrder => Stream.field_order;

        /// <summary>
        /// The base constructor throws ArgumentException unless codec_type equals "video", ignoring
        /// case.
        /// </summary>
        public VideoStreamInfo(Zaldaren.Video.Encoder.FFProbe.Xml.streamType streamType) : base(streamType, "video")
        {
        }

        public override string ToString()
        {
            return string.Format(
                CultureInfo.CurrentCulture,
                "Video Stream: Size {0}, FrameFormat {1}, Encoder {2}",
                Size,
                FrameFormat,
                Encoder);
        }

        /// <summary>
        /// Returns true when FFProbe reports a quarter-turn display rotation for the stream.
        /// </summary>
        private bool HasQuarterTurnDisplayRotation()
        {
            // Uses the first side-data entry whose type is exactly "Display Matrix", with
            // case-sensitive matching. A null list means no rotation.
            var sideData = Stream.side_data_list?.FirstOrDefault(x =>
                string.Equals(x.side_data_type, DisplayMatrixSideDataType, StringComparison.Ordinal));
            if (sideData == null || !sideData.rotationSpecified)
            {
                return false;
            }

            // The C# remainder keeps the sign, hence the fix-up. For example, -90 % 360 is -90,
            // which becomes 270, and 450 becomes 90. A rotation of 180 is not a quarter turn and
            // leaves the size unswapped.
            var normalized = sideData.rotation % 360;
            if (normalized < 0)
            {
                normalized += 360;
            }

            return normalized == 90 || normalized == 270;
        }
    }
}
