/*
 * Adapts a MediaContainer to IVideoInitializationInfo. Size, duration and frame rate are read from
 * the container's first video stream or its duration each time they are accessed, and thumbnail
 * initialization is handed to a caller-supplied action.
 */
using System;
using System.Drawing;
using Zaldaren.Video.Encoder;
using Zaldaren.Video.Encoder.MediaInfo;

namespace Zaldaren.Design.Video.VideoInitializationInfo
{
    public sealed class MediaContainerVideoInitializationInfo : IVideoInitializationInfo
    {
        private readonly MediaContainer mediaContainer;
        private readonly Action thumbnailUpdater;

        public Size Size
        {
            get
            {
                var size = VideoInfo?.Size ?? Size.Empty;
                // An empty or missing stream size falls back to 100 by 100, so callers never
                // receive an empty size.
                return size.IsEmpty ? new Size(100, 100) : size;
            }
        }

        public int DurationMilliseconds
        {
            get { return mediaContainer.Duration.TotalMilliseconds.RoundToInt(); }
        }


        public int FrameRate
        {
            get
            {
                var videoInfo = VideoInfo;
                // A container with no video stream yields a frame rate of 0 instead of an
                // exception.
                if (videoInfo == null)
                    return 0;

                return videoInfo.FrameRate.RoundToInt();
            }
        }

        private VideoStreamInfo VideoInfo => System.Linq.Enumerable.FirstOrDefault(mediaContainer.VideoStreams);

        public MediaContainerVideoInitializationInfo(MediaContainer mediaContainer, Action thumbnailUpdater)
        {
            this.mediaContainer = mediaContainer;
            this.thumbnailUpdater = thumbnailUpdater;
        }

        public void InitializeThumbnail()
        {
            thumbnailUpdater?.Invoke();
        }
    }
}
