/*
 * MP3 sound stream block: a 16-bit sample count followed by an MP3 body. ReadContent builds a
 * fresh Mp3SoundData for the rest of the tag. WriteContent needs Data assigned and writes the
 * count before it.
 */
namespace Zaldaren.SwfSource.Tags.Sounds
{
	public sealed class Mp3SoundStreamBlock : SoundStreamBlock
	{
        private ushort _sampleCount;
        private Mp3SoundData _data;

        public ushort SampleCount
        {
            get { return _sampleCount; }
            set { _sampleCount = value; }
        }

        public Mp3SoundData Data
        {
            get { return _data; }
            set { _data = value; }
        }

	    protected override void WriteContent(BitStreamWriter stream)
	    {
            stream.Write(_sampleCount);
            _data.Write(stream);
        }

	    protected override void ReadContent(BitStreamReader stream)
	    {
            _sampleCount = stream.ReadWord();

            _data = new Mp3SoundData();
            _data.Read(stream, (int) Length-4);
        }
    }
}
