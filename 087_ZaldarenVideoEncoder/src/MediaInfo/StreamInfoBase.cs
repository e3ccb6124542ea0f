namespace Zaldaren.Video.Encoder.MediaInfo
{
    using System;
    using Zaldaren.Video.Encoder.FFProbe.Xml;

    /// <summary>
    /// Wraps one probe stream element. Subclasses pass the codec_type they accept, so an audio
    /// element can never be wrapped as video.
    /// </summary>
    public abstract class StreamInfoBase
    {
        /// <summary>
        /// FFProbe Stream XML Data
        /// </summary>
        private readonly streamType stream;

        /// <summary>
        /// Gets the type of the Stream.
        /// Examples being Audio or Video
        /// </summary>
        /// <value>Type of the Stream</value>
        public abstract StreamTypeEnum StreamType { get; }

        /// <summary>
        /// Gets the encoder in use for this stream.
        /// Encoders such as x264, x265, aac, etc.
        /// </summary>
        /// <value>Encoder</value>
        public string Encoder
        {
            get
            {
                return Stream.codec_name;
            }
        }

        protected streamType Stream
        {
            get
            {
                return stream;
            }
        }

        /// <summary>
        /// streamType must be non-null, because its codec_type is read directly.
        /// </summary>
        protected StreamInfoBase(streamType streamType, string expectedCodecType)
        {
            if (string.IsNullOrEmpty(expectedCodecType))
            {
                throw new ArgumentNullException("expectedCodecType");
            }

            // Case is ignored here, matching the filters in MediaContainer. A mismatch throws
            // instead of producing a wrongly typed wrapper.
            if (!string.Equals(streamType.codec_type, expectedCodecType, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Expected streamType.codec_type property have a value of " + expectedCodecType);
            }

            stream = streamType;
        }
    }
}
