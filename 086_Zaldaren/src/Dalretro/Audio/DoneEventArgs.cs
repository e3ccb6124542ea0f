/*
 * Event data that adds to DataEventArgs a flag, fixed at construction, telling whether playback
 * has ended.
 */
namespace Dalretro.Audio
{
    public class DoneEventArgs:DataEventArgs
    {
        private bool _IsEndPlaying;
        public DoneEventArgs(byte[] data,bool isEndPlaying):base(data)
        {
            _IsEndPlaying = isEndPlaying;
        }
        public bool IsEndPlaying
        {
            get{return _IsEndPlaying; }
        }
    }
}
