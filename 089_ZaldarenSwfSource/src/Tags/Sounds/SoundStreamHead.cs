/*
 * Describes a streamed sound (tag 18, or another id for subclasses): playback and stream rates,
 * stereo flags, format, average sample count and, for MP3 only, a latency seek. Reading or writing
 * it registers the header in the stream context so later block tags can find it. CreateStreamBlock
 * picks the block class that matches the format. The reserved bits are kept on read and written
 * back unchanged.
 */
namespace Zaldaren.SwfSource.Tags.Sounds
{
	public class SoundStreamHead : TagBase
	{
        private SoundRate _playRate;
        private SoundRate _streamRate;
        private bool _playStereo;
        private SoundFormat _format;
        private bool _streamStereo;
        private ushort _averageSampleCount;
        private short _latencySeek;
        private byte _reserved0;

        public SoundStreamHead() : base(18)
		{
		}

        /// <summary>
        /// Lets a subclass share this layout under a different tag id.
        /// </summary>
        protected SoundStreamHead(ushort tagID) : base(tagID)
		{
        }

        public SoundRate PlayRate
        {
            get { return _playRate; }
            set { _playRate = value; }
        }

        public SoundRate StreamRate
        {
            get { return _streamRate; }
            set { _streamRate = value; }
        }

        public bool PlayStereo
        {
            get { return _playStereo; }
            set { _playStereo = value; }
        }

        public SoundFormat Format
        {
            get { return _format; }
            set { _format = value; }
        }

        public bool StreamStereo
        {
            get { return _streamStereo; }
            set { _streamStereo = value; }
        }

        public ushort AverageSampleCount
        {
            get { return _averageSampleCount; }
            set { _averageSampleCount = value; }
        }

        public short LatencySeek
        {
            get { return _latencySeek; }
            set { _latencySeek = value; }
        }

        protected override void WriteContent(BitStreamWriter stream)
		{
            // The first byte holds 4 reserved bits, 2 bits of play rate, a fixed bit and the play
            // stereo flag. The second byte repeats the pattern with 4 bits of format in place of
            // the reserved bits.
            stream.WriteBits(_reserved0, 4);

			stream.WriteBits((byte) _playRate , 2);
			stream.Write(true); // always set to one
			stream.Write(_playStereo);
			stream.WriteBits((byte) _format, 4);
			stream.WriteBits((byte) _streamRate , 2);
			stream.Write(true); // always set to one
			stream.Write(_streamStereo);
			stream.Write(_averageSampleCount);
			
			// Only MP3 streams carry the latency seek, which Length accounts for.
			if(_format == SoundFormat.Mp3)
			{
				stream.Write((ushort) _latencySeek);
			}

            // sound block tags rely on us setting this value
            stream.Context["soundStream"] = this;
        }

        public SoundStreamBlock CreateStreamBlock()
        {
            // Any format other than MP3 or ADPCM gets a block that keeps its bytes unparsed.
            if(_format == SoundFormat.Mp3)
            {
                return new Mp3SoundStreamBlock();
            }
            else if(_format == SoundFormat.Adpcm)
            {
                return new AdpcmSoundStreamBlock();
            }

            return new UnknownSoundStreamBlock();
        }

        protected override void ReadContent(BitStreamReader stream)
        {
            _reserved0 = (byte) stream.ReadBits(4);
            _playRate = (SoundRate) stream.ReadBits(2);
			stream.ReadBit(); // always set to one
			_playStereo = stream.ReadBit();

            _format = (SoundFormat) stream.ReadBits(4);
			_streamRate = (SoundRate) stream.ReadBits(2);
			stream.ReadBit(); // always set to one
			_streamStereo = stream.ReadBit();

			_averageSampleCount = stream.ReadWord();
			if(_format == SoundFormat.Mp3)
			{
				_latencySeek = (short)stream.ReadWord();
			}

            // sound block tags rely on us setting this value
            stream.Context["soundStream"] = this;
        }

		/// <summary>
		/// Two flag bytes and the 16-bit sample count make 4 bytes; MP3 adds 2 for the latency
		/// seek, so an MP3 header is 6.
		/// </summary>
		public override uint Length { get { return (uint)(4 + ((_format == SoundFormat.Mp3)?2:0)); } }
	}
}
