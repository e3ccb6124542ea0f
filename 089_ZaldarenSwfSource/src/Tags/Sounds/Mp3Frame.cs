/*
 * Holds the raw bytes of one MP3 frame as read by Mp3SoundData.
 */
namespace Zaldaren.SwfSource.Tags.Sounds
{
    public sealed class Mp3Frame
    {
        private byte[] _data;

        public byte[] Data
        {
            get { return _data; }
            set { _data = value; }
        }
    }
}
