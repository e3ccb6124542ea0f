using System;
using System.Drawing;

namespace Zaldaren.Drawing
{
    /// <summary>
    /// A picture's stored resolution and the aspect ratio it is shown at.
    /// </summary>
    [Serializable]
    public struct FrameSize : IEquatable<FrameSize>
    {
        private readonly Size resolution;
        private readonly AspectRatio aspectRatio;

        public FrameSize(Size resolution, AspectRatio aspectRatio)
        {
            this.resolution = resolution;
            this.aspectRatio = aspectRatio;
        }

        public Size Resolution { get { return resolution; } }
        public AspectRatio AspectRatio { get { return aspectRatio; } }

        public bool Equals(FrameSize other) { return resolution == other.resolution && aspectRatio == other.aspectRatio; }
        public override bool Equals(object obj) { return obj is FrameSize other && Equals(other); }
        public override int GetHashCode() { return resolution.GetHashCode() * 31 + aspectRatio.GetHashCode(); }
        public static bool operator ==(FrameSize a, FrameSize b) { return a.Equals(b); }
        public static bool operator !=(FrameSize a, FrameSize b) { return !a.Equals(b); }
    }
}
