/*
 * Sound stream block whose content is an ADPCM body; the whole tag length is handed to
 * AdpcmSoundData, and Data must be assigned before ReadContent or WriteContent runs.
 */
namespace Zaldaren.SwfSource.Tags.Sounds
{
	public sealed class AdpcmSoundStreamBlock : SoundStreamBlock
	{
        private AdpcmSoundData _data;

        public AdpcmSoundData Data
        {
            get { return _data; }
            set { _data = value; }
        }

        protected override void ReadContent(BitStreamReader stream)
        {
            _data.Read(stream, (int) Length);
        }

        protected override void WriteContent(BitStreamWriter stream)
        {
            _data.Write(stream);
        }
	}
}
