/*
 * Reads and writes the ADPCM body of a sound: a 2-bit code size followed by packets. Whether
 * packets are mono or stereo comes from the DefineSound found in the reader context under "tag".
 * Each packet gets this object as parent so it can size its data from CodeSize.
 */
namespace Zaldaren.SwfSource.Tags.Sounds
{
    public sealed class AdpcmSoundData : ISoundData
    {
        private AdpcmCodeSize _codeSize;
        private AdpcmPacketCollection _packets = new AdpcmPacketCollection();

        public AdpcmCodeSize CodeSize
        {
            get { return _codeSize; }
            set { _codeSize = value; }
        }

        public AdpcmPacketCollection Packets
        {
            get { return _packets; }
        }

	    public void Write(BitStreamWriter writer)
	    {
            writer.WriteBits((byte) _codeSize, 2);

            foreach(AdpcmPacket packet in _packets)
            {
                writer.Write(packet);
            }
	    }

	    public void Read(BitStreamReader reader, int length)
	    {
            // end is taken before the code size bits are read, so length covers those bits as well
            // as the packets.
            long end = reader.Stream.Position + length;
            DefineSound tag = reader.Context["tag"] as DefineSound;

            _codeSize = (AdpcmCodeSize) reader.ReadBits(2);

            // note: off by one error in newsAdi.swf - void a read past end -> missing one byte
            while(reader.Stream.Position < end-1)
            {
                AdpcmPacket packet;
                // Every packet in one body uses the same layout, chosen once per packet from the
                // tag's Stereo flag.
                if(tag.Stereo)
                {
                    packet = new AdpcmStereoPacket(this);
                }
                else
                {
                    packet = new AdpcmMonoPacket(this);
                }

                reader.Read(packet);
                _packets.Add(packet);
            }
	    }
    }
}
