/*
 * Base for mono and stereo ADPCM packets; each packet keeps the AdpcmSoundData that owns it,
 * because its data length depends on that owner's code size.
 */
namespace Zaldaren.SwfSource.Tags.Sounds
{
    public abstract class AdpcmPacket : IBitStreamReadable, IBitStreamWriteable
    {
        private AdpcmSoundData _parent;

        public abstract void Read(BitStreamReader stream);
        public abstract void Write(BitStreamWriter writer);

        protected AdpcmPacket(AdpcmSoundData parent)
        {
            _parent = parent;
        }

        public AdpcmSoundData Parent
        {
            get { return _parent; }
        }
    }
}
