/*
 * Immutable event data reporting a playback position and whether play is running and has reached
 * the end; the constructor rejects negative positions.
 */
using System;

namespace Zaldaren.Replay.Platform
{
    public class ComposerStateEventArgs : EventArgs
    {
        private readonly TimeSpan position;
        private readonly bool isPlaying;
        private readonly bool isAtEnd;

        public ComposerStateEventArgs(TimeSpan position, bool isPlaying, bool isAtEnd)
        {
            this.position = position;
            this.isPlaying = isPlaying;
            this.isAtEnd = isAtEnd;
            // TimeSpan.Zero itself passes; any negative value, even one tick, throws
            // ArgumentOutOfRangeException naming position.
            if (position < TimeSpan.Zero)
            {
                throw new ArgumentOutOfRangeException(nameof(position));
            }
        }

        public TimeSpan Position
        {
            get { return position; }
        }

        public bool IsPlaying
        {
            get { return isPlaying; }
        }

        public bool IsAtEnd
        {
            get { return isAtEnd; }
        }
    }
}
