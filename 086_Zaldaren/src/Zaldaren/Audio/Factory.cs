/*
 * Creates a new AudioPlayer on each call, returned as IAudioPlayer.
 */
using Zaldaren.Audio.Design;

namespace Zaldaren.Audio
{
    public static class Factory
    {
        public static IAudioPlayer CreateAudioPlayer()
        {
            return new AudioPlayer();
        }
    }
}
