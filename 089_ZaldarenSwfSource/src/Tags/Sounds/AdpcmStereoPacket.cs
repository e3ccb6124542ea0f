/*
 * Holds one stereo ADPCM packet: a 16-bit starting sample and a 6-bit starting index for the left
 * channel, then the same pair for the right. These are followed by encoded bytes sized from the
 * owner's code size. Read and Write use the same field order, and Write refuses data whose length
 * no longer fits the current code size.
 */
using System;

namespace Zaldaren.SwfSource.Tags.Sounds
{
    public sealed class AdpcmStereoPacket : AdpcmPacket
    {
        private ushort _initialSampleLeft;
        private byte _initialIndexLeft;
        private ushort _initialSampleRight;
        private byte _initialIndexRight;
        private byte[] _data;

        public AdpcmStereoPacket(AdpcmSoundData parent) : base(parent)
        {
        }

        public ushort InitialSampleLeft
        {
            get { return _initialSampleLeft; }
            set { _initialSampleLeft = value; }
        }

        public byte InitialIndexLeft
        {
            get { return _initialIndexLeft; }
            set { _initialIndexLeft = value; }
        }

        public ushort InitialSampleRight
        {
            get { return _initialSampleRight; }
            set { _initialSampleRight = value; }
        }

        public byte InitialIndexRight
        {
            get { return _initialIndexRight; }
            set { _initialIndexRight = value; }
        }

        public byte[] Data
        {
            get { return _data; }
            set { _data = value; }
        }

	    public override void Read(BitStreamReader reader)
	    {
            _initialSampleLeft = reader.ReadWord();
            _initialIndexLeft = (byte) reader.ReadBits(6);
            _initialSampleRight = reader.ReadWord();
            _initialIndexRight = (byte) reader.ReadBits(6);

            // Twice the mono run because both channels share the block: a code size of 2 gives 2 *
            // 4096 * 4 = 32768 bytes.
            int runLength = 2 * 4096 * (int) (Parent.CodeSize + 2);
            _data = new byte[runLength];

            reader.ReadBytes(_data, 0, runLength);
	    }

	    public override void Write(BitStreamWriter writer)
	    {
            // The check mirrors the size Read computes, so a Data array sized for another code
            // size, or for a mono packet, makes Write throw.
            if(2 * 4096 * ((int) Parent.CodeSize + 2) != _data.Length)
            {
                throw new Exception("Invalid ADPCM packet data");
            }

            writer.Write(_initialSampleLeft);
            writer.WriteBits(_initialIndexLeft, 6);
            writer.Write(_initialSampleRight);
            writer.WriteBits(_initialIndexRight, 6);

            foreach(byte data in _data)
            {
                writer.Write(data);
            }
	    }
    }
}
