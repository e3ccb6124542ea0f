/*
 * Writes an FLV tag named onMetaData that carries one value, Duration, after the type byte. Every
 * other field is a constant: a body length of 37, zero timestamps and fixed marker bytes.
 */
using System;

namespace Zaldaren.SwfSource.Tags.Video
{
    public sealed class OnMetadataFlvTag : FlvTagBase
    {
        #region Fields

        private double _duration;

        #endregion

        #region Constructors

        public OnMetadataFlvTag()
            : base(FlvTagType.OnMetadata)
        {
        }

        #endregion

        #region Properties

        public double Duration
        {
            get { return _duration; }
            set { _duration = value; }
        }

        #endregion

        public override void Write(BitStreamWriter writer)
        {
            writer.Write((byte)Type);
            // Length of code:
            writer.WriteBits(37, 24);
            // Timestamp, in milliseconds:
            writer.WriteBits(0x00, 24);
            // Timestamp extended 
            writer.WriteBits(0x0, 32);

            // message-type indicator
            writer.WriteBits(0x02, 8);
            // data length
            writer.WriteBits(0x00, 8);
            // With the zero byte before it, this forms the 16-bit value 10, the character count of
            // "onMetaData".
            writer.WriteBits(0x0A, 8);
            writer.Write("onMetaData", false);

            writer.WriteBits(0x08, 8);
            // Array length:
            writer.WriteBits(0x000000, 24);
            writer.WriteBits(0x0E, 8);
            writer.WriteBits(0x00, 8);

            // Likewise, the 0x00 then 0x08 bytes give 8, the length of "duration".
            writer.WriteBits(0x08, 8);
            writer.Write("duration", false);
            writer.WriteBits(0x00, 8);

            long bits = BitConverter.DoubleToInt64Bits(_duration);

            // Emits the IEEE 754 bits most significant byte first; Duration 1.0 has bits
            // 0x3FF0000000000000, so it writes 3F F0 and then six zero bytes.
            for (int i = 7; i >= 0; --i)
            {
                writer.Write((byte)((bits >> (i * 8)) & 0xFF));
            }

            writer.WriteBits(0x30, 32);
            writer.Flush();
        }
    }
}
