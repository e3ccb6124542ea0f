/*
 * Exposes one media file's probe results as typed properties. The parsed ffprobeType is held for
 * the object's lifetime. Format-level values come from its format element and read as zero when
 * absent. Stream lists are built from its stream entries on first access and then cached. Only
 * streams whose codec type is video or audio are surfaced; every other kind is left out.
 */
namespace Zaldaren.Video.Encoder.MediaInfo
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using Zaldaren.Video.Encoder.FFProbe.Xml;

    /// <summary>
    /// Represents a video file from which Streams and Metadata can be extracted.
    /// </summary>
    public sealed class MediaContainer
    {
        /// <summary>
        /// Never null once constructed, because the constructor substitutes an empty ffprobeType.
        /// This is why VideoStreams and AudioStreams can read ffprobe.streams directly.
        /// </summary>
        private readonly ffprobeType? ffprobe;
        /// <summary>
        /// These three caches stay null until first read and are then reused. Streams is built from
        /// the other two, so it takes whatever they hold at that moment.
        /// </summary>
        private StreamInfoBase[] streams;
        private VideoStreamInfo[] videoStreams;
        private AudioStreamInfo[] audioStreams;

        public bool Success { get; internal set; }

        public TimeSpan Duration
        {
            get
            {
                // The value is used only when its Specified flag is set, so a missing attribute
                // and a real zero both give TimeSpan.Zero. For example, a duration of 12.5 gives
                // 00:00:12.5000000.
                return ffprobe?.format != null && ffprobe.format.durationSpecified ?
                    TimeSpan.FromSeconds(ffprobe.format.duration) :
                    TimeSpan.Zero;
            }
        }

        public TimeSpan StartTime
        {
            get
            {
                return ffprobe?.format != null && ffprobe.format.start_timeSpecified ?
                    TimeSpan.FromSeconds(ffprobe.format.start_time) :
                    TimeSpan.Zero;
            }
        }

        public long BitRate
        {
            get
            {
                // Same rule as Duration: an unspecified bit rate reads as 0 rather than as an
                // error.
                return ffprobe?.format != null && ffprobe.format.bit_rateSpecified ? ffprobe.format.bit_rate : 0;
            }
        }

        public StreamInfoBase[] Streams
        {
            get
            {
                // Video streams come first, then audio, each in probe order. Any other stream type
                // never appears here.
                if (streams == null)
                {
                    var streamInfos = new List<StreamInfoBase>();
                    streamInfos.AddRange(VideoStreams);
                    streamInfos.AddRange(AudioStreams);
                    streams = streamInfos.ToArray();
                }

                return streams;
            }
        }

        public VideoStreamInfo[] VideoStreams => videoStreams ?? (videoStreams = GetVideoStreams(ffprobe.streams));

        public AudioStreamInfo[] AudioStreams => audioStreams ?? (audioStreams = GetAudioStreams(ffprobe.streams));

        public bool HasAudio => AudioStreams.Length > 0;

        public bool HasVideo => VideoStreams.Length > 0;

        internal MediaContainer(ffprobeType ffprobe)
        {
            // A null argument gives a container whose streams are empty and whose times and bit
            // rate are zero.
            this.ffprobe = ffprobe ?? new ffprobeType();
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            // Uses the current culture, so the TimeSpan and number text can differ between
            // machines.
            sb.AppendLine(string.Format(CultureInfo.CurrentCulture, "Duration: {0}, BitRate: {1}", Duration, BitRate));
            foreach (StreamInfoBase stream in Streams)
            {
                sb.AppendLine("\t" + stream);
            }

            return sb.ToString();
        }

        private static VideoStreamInfo[] GetVideoStreams(streamType[] allStreams)
        {
            // A null or empty stream list gives an empty array, so HasVideo returns false.
            if (allStreams == null || allStreams.Length == 0)
            {
                return Array.Empty<VideoStreamInfo>();
            }

            // The match ignores case, so both "video" and "Video" are selected.
            return
                allStreams
                .Where(stream => stream.codec_type.Equals("video", StringComparison.OrdinalIgnoreCase))
                .Select(stream => new VideoStreamInfo(stream))
                .ToArray();
        }

        private static AudioStreamInfo[] GetAudioStreams(streamType[] allStreams)
        {
            if (allStreams == null || allStreams.Length == 0)
            {
                return Array.Empty<AudioStreamInfo>();
            }

            // Mirrors GetVideoStreams with "audio". Each match is wrapped in AudioStreamInfo,
            // whose base constructor checks the codec type again.
            return
                allStreams
                .Where(stream => stream.codec_type.Equals("audio", StringComparison.OrdinalIgnoreCase))
                .Select(stream => new AudioStreamInfo(stream))
                .ToArray();
        }
    }
}
