using System;
using Zaldaren.Drawing;

namespace Zaldaren.Replay.Model.Media
{
    /// <summary>
    /// The shape and rate of one video stream; two are equal when both are.
    /// </summary>
    [Serializable]
    public sealed class VideoStreamInfo : IEquatable<VideoStreamInfo>
    {
        public VideoStreamInfo(FrameSize frameSize, RationalTime frameDuration)
        {
            FrameSize = frameSize;
            FrameDuration = frameDuration;
        }

        public FrameSize FrameSize { get; }

        public RationalTime FrameDuration { get; }

        public bool Equals(VideoStreamInfo other)
        {
            return other != null && FrameSize == other.FrameSize && FrameDuration == other.FrameDuration;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as VideoStreamInfo);
        }

        public override int GetHashCode()
        {
            return FrameSize.GetHashCode() * 31 + FrameDuration.GetHashCode();
        }
    }
}
