/*
 * Writes a video FLV tag: the type byte, a 24-bit body length, a 24-bit timestamp, 32 zero bits,
 * then the body. The body is built first in a separate memory stream so its length is known before
 * the header is written.
 */
using System.IO;
using System.Linq;

namespace Zaldaren.SwfSource.Tags.Video
{
    public sealed class VideoFlvTag : FlvTagBase
    {
        #region Fields

        private VideoPacket _packet;
        private bool _keyFrame = true;
        private byte _codec = 2;

        #endregion

        #region Constructors

        public VideoFlvTag()
            : base(FlvTagType.Video)
        {
        }

        #endregion

        #region Properties

        public VideoPacket Packet
        {
            get { return _packet; }
            set { _packet = value; }
        }

        public bool KeyFrame
        {
            get { return _keyFrame; }
            set { _keyFrame = value; }
        }

        public VideoCodec Codec
        {
            get { return (VideoCodec)_codec; }
            set { _codec = (byte)value; }
        }

        #endregion

        public override void Write(BitStreamWriter writer)
        {
            writer.Write((byte)Type);

            var s = new MemoryStream();
            // The first body byte is 0x10 for key frames or 0x20 otherwise, OR'd with the codec; a
            // key frame with the default codec 2 gives 0x12.
            var w = new BitStreamWriter(s);

            // Write the streamtype and framecode (0001 = key frame)
            w.Write((byte)((_keyFrame ? 0x10 : 0x20) | _codec));
            w.Write((IBitStreamWriteable)_packet);
            w.Flush();

            // Length of code:
            writer.WriteBits((uint)s.Position, 24u);
            // Timestamp, in milliseconds:
            writer.WriteBits(Timestamp, 24);

            writer.WriteBits(0x0u, 32);
            // Flushed before bytes go straight to the underlying stream, otherwise buffered header
            // output could land after the body.
            writer.Flush();

            writer.Stream.Write(s.ToArray(), 0, (int)s.Position);
        }
    }
}
