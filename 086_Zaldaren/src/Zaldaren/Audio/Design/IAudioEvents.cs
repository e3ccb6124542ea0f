/*
 * Declares callbacks for the current sample, incoming buffer data, and the end of recording or
 * playback.
 */
using System;

namespace Zaldaren.Audio.Design
{
    public interface IAudioEvents
    {
        void NowSample(uint currentsample);
        void RecordingDone();
        void PlayBackDone();
        /// <summary>
        /// A span cannot be stored in a class field, so an implementation that keeps these bytes
        /// must copy them.
        /// </summary>
        void NowBuffer(ReadOnlySpan<byte> data);
    }
}
