/*
 * Defines an event sound (tag 14): a character id, a packed byte of format, rate, size and stereo
 * flags, a 32-bit sample count, then the sound body. ReadContent picks the body type from the
 * format (MP3, ADPCM, or raw bytes for any other value) and hands it the bytes left in the tag.
 * WriteContent emits the header in the same order and lets the body write itself.
 */
namespace Zaldaren.SwfSource.Tags.Sounds
{
	public sealed class DefineSound : TagBase, ICharacter
	{
		private ushort _characterID;
		private SoundFormat _format;
		private SoundBits _bits;
		private bool _stereo;
		private SoundRate _rate;
		private uint _sampleCount;
		private ISoundData _data;

		public DefineSound() : base((ushort)14)
		{
			AutoCalcLength = true;
		}

        public ushort CharacterID
        {
            get {return _characterID;}
            set {_characterID = value;}
        }

        public SoundFormat Format
        {
            get {return _format;}
            set {_format = value;}
        }

        public SoundBits Bits
        {
            get {return _bits;}
            set {_bits = value;}
        }

        public bool Stereo
        {
            get {return _stereo;}
            set {_stereo = value;}
        }

        public SoundRate Rate
        {
            get {return _rate;}
            set {_rate = value;}
        }

        public uint SampleCount
        {
            get {return _sampleCount;}
            set {_sampleCount = value;}
        }

        public ISoundData Data
        {
            get { return _data; }
            set { _data = value; }
        }

		protected sealed override void WriteContent(BitStreamWriter stream) 
		{
			stream.Write(_characterID);
			// The 4 + 2 + 1 + 1 bits fill exactly one byte, matching the bit counts ReadContent
			// uses.
			stream.WriteBits((byte) _format, 4);
			stream.WriteBits((byte) _rate , 2);
			stream.WriteBits((byte) _bits, 1);
			stream.Write(_stereo);
            stream.Write(_sampleCount);
            // Flush pairs with the Align in ReadContent, so the body starts after the header
            // rather than inside a partly filled byte.
            stream.Flush();
            _data.Write(stream);
        }

		protected sealed override void ReadContent(BitStreamReader stream) 
        {
            _characterID = stream.ReadCharacterID();
            _format = (SoundFormat) stream.ReadBits(4);
            _rate = (SoundRate) stream.ReadBits(2);
            _bits = (SoundBits) stream.ReadBits(1);
            _stereo = stream.ReadBit();
            _sampleCount = stream.ReadDWord();

            stream.Align();
            
            if(Format == SoundFormat.Mp3)
            {
                _data = new Mp3SoundData();
            }
            else if(Format == SoundFormat.Adpcm)
            {
                _data = new AdpcmSoundData();
            }
            else
            {
                _data = new UnknownSoundData();
            }

            // 7 is the header already read: 2 bytes of id, 1 byte of flags and 4 bytes of sample
            // count, so a tag of 107 bytes leaves 100 for the body.
            _data.Read(stream, (int) Length-7);
        }
    }
}
