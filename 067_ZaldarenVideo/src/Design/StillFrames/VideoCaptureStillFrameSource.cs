using System;
using System.Drawing;
using Zaldaren.Video.Encoder;
using Zaldaren.Video.Encoder.MediaInfo;

namespace Zaldaren.Video.Design.StillFrames
{
    /// <summary>
    /// Still frames of one video file, taken by ffmpeg (087's <see cref="MP4Encoder.GetThumbnail(string, Size, int)"/>)
    /// at the video's own size. Each read of <see cref="Current"/> is a new bitmap that the caller owns;
    /// a file without a video stream gives none.
    /// </summary>
    public sealed class VideoCaptureStillFrameSource : IStillFrameSource
    {
        private readonly string fileName;
        private readonly Size size;
        private TimeSpan position;

        public VideoCaptureStillFrameSource(string fileName, MediaContainer media)
        {
            this.fileName = fileName;
            size = media.HasVideo ? media.VideoStreams[0].Size : Size.Empty;
        }

        public Bitmap Current
        {
            get
            {
                if (size.IsEmpty || MP4Encoder.GetThumbnail(fileName, size, (int)position.TotalMilliseconds) is not Image image)
                    return null;
                if (image is Bitmap bitmap)
                    return bitmap;
                using (image)
                    return new Bitmap(image);
            }
        }

        public void Seek(TimeSpan position) => this.position = position;

        public void Dispose()
        {
        }
    }
}
