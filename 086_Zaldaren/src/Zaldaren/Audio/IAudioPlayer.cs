/*
 * Declares a disposable player that plays a file path, stops, and reports whether it is playing.
 */
using System;

namespace Zaldaren.Audio
{
    public interface IAudioPlayer : IDisposable
    {
        public bool IsPlaying { get; }
        public void Play(string audioFilePath);
        public void Stop();
    }
}
