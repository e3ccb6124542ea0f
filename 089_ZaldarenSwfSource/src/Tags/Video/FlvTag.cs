using System.IO;

namespace Zaldaren.SwfSource.Tags.Video
{
    /// <summary>
    /// Stub for possible FLV tag types.
    /// </summary>
    public abstract class FlvTagBase : IBitStreamWriteable
    {
        private FlvTagType _type;
        private uint _timestamp;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type">Type of FLV tag.</param>
        protected FlvTagBase(FlvTagType type)
        {
            _type = type;
        }

        /// <summary>
        /// Type of FLV tag
        /// </summary>
        public FlvTagType Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }
        /// <summary>
        /// Timestamp to associate with this tag.
        /// </summary>
        public uint Timestamp
        {
            get
            {
                return _timestamp;
            }
            set
            {
                _timestamp = value;
            }
        }
        /// <summary>
        /// Writes content (everything past the first 11 bytes described in spec) to a stream.
        /// </summary>
        /// <param name="writer">Stream to write content to.</param>
        protected virtual void WriteContent(BitStreamWriter writer)
        {
        }
        /// <summary>
        /// Write contents of the instance to a stream.
        /// </summary>
        /// <param name="writer">Stream to write to.</param>
        public virtual void Write(BitStreamWriter writer)
        {
            writer.Write((byte)_type);
            // Content is written to a separate buffer first, because the header needs its byte
            // length before the content itself.
            MemoryStream memTemp= new MemoryStream();
            BitStreamWriter temp = new BitStreamWriter(memTemp);

            WriteContent(temp);
            // Flush so that trailing partial bits are counted in the buffer position used as the
            // size.
            temp.Flush();
            // The data size field is 24 bits wide, so content past 16777215 bytes does not fit.
            writer.WriteBits((uint)memTemp.Position, 24);
            // Only the low 24 bits of the timestamp are written; higher bits of the uint are not
            // kept.
            writer.WriteBits(Timestamp, 24);
            // Writes the remaining 32 header bits as zero, completing the 11-byte header with the
            // type byte and the two 24-bit fields.
            writer.WriteBits(0u, 32);
            // Flush the header before writing the buffered content directly to the underlying
            // stream, or it would come out of order.
            writer.Flush();
            byte[] tempData = memTemp.ToArray();
            writer.Stream.Write(tempData, 0, tempData.Length);
        }
    }

    /// <summary>
    /// FLV tag specializing in containing audio data.
    /// </summary>
    public sealed class AudioFlvTag : FlvTagBase
    {
        private AudioData _audioData;
        /// <summary>
        /// Constructor - always AudioFlvTag type.
        /// </summary>
        public AudioFlvTag()
            : base(FlvTagType.Audio)
        {
        }
        /// <summary>
        /// Audio data to be written
        /// </summary>
        public AudioData AudioData
        {
            get
            {
                return _audioData;
            }
            set
            {
                _audioData = value;
            }
        }

        /// <summary>
        /// <see cref="FlvTagBase.WriteContent"/>
        /// </summary>
        protected override void WriteContent(BitStreamWriter writer)
        {
            // Writing a null AudioData is left to BitStreamWriter to handle.
            writer.Write(_audioData);
        }
    }
}
