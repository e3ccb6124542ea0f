/*
 * Immutable event data carrying a frame duration as a RationalTime, a total duration as a TimeSpan
 * and an AspectRatio; the constructor stores each value once without checking it, and the
 * properties only read them back.
 */
using System;

using Zaldaren.Drawing;

namespace Zaldaren.Replay.Platform
{
    public class ComposerPresentationEventArgs : EventArgs
    {
        private readonly RationalTime frameDuration;
        private readonly TimeSpan duration;

        private readonly AspectRatio aspectRatio;

        public ComposerPresentationEventArgs(RationalTime frameDuration, TimeSpan duration, AspectRatio aspectRatio)
        {
            this.frameDuration = frameDuration;
            this.duration = duration;
            this.aspectRatio = aspectRatio;
        }

        public RationalTime FrameDuration
        {
            get { return frameDuration; }
        }

        public TimeSpan Duration
        {
            get { return duration; }
        }

        public AspectRatio AspectRatio
        {
            get { return aspectRatio; }
        }
    }
}
