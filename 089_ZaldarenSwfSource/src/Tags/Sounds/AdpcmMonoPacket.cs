/*
 * Holds one mono ADPCM packet: a 16-bit starting sample, a 6-bit starting index, and a block of
 * encoded bytes. The size of that block is fixed by the owning sound data's code size. Read and
 * Write use the same field order, and Write refuses data whose length no longer fits.
 */
using System;

namespace Zaldaren.SwfSource.Tags.Sounds
{
    public sealed class AdpcmMonoPacket : AdpcmPacket
    {
        private ushort _initialSample;
        private byte _initialIndex;
        private byte[] _data;

        public AdpcmMonoPacket(AdpcmSoundData parent) : base(parent)
        {
        }

        public ushort InitialSample
        {
            get { return _initialSample; }
            set { _initialSample = value; }
        }

        public byte InitialIndex
        {
            get { return _initialIndex; }
            set { _initialIndex = value; }
        }

        public byte[] Data
        {
            get { return _data; }
            set { _data = value; }
        }

	    public override void Read(BitStreamReader reader)
	    {
            _initialSample = reader.ReadWord();
            _initialIndex = (byte) reader.ReadBits(6);

            // The 2-bit code size sets the run length: a code size of 1 gives 4096 * 3 = 12288
            // bytes, and the four possible values range from 8192 to 20480 bytes.
            int runLength = 4096 * (int) (Parent.CodeSize + 2);
            _data = new byte[runLength];

            reader.ReadBytes(_data, 0, runLength);
	    }

	    public override void Write(BitStreamWriter writer)
	    {
            // Data must keep the length Read would compute for the current CodeSize, so changing
            // CodeSize on the parent after reading makes Write throw.
            if(4096 * ((int) Parent.CodeSize + 2) != _data.Length)
            {
                throw new Exception("Invalid ADPCM packet data");
            }

            writer.Write(_initialSample);
            writer.WriteBits(_initialIndex, 6);

            foreach(byte data in _data)
            {
                writer.Write(data);
            }
	    }
    }
}
