/*
 * Describes an exported video: its path, the size it was produced at, and its duration as read
 * back through the ffmpeg media info service. CreateFromFfmpegInfo is the only way to make one,
 * and it fills Duration and both sizes. Succeeded checks only that the file exists at the moment
 * it is asked.
 */
using System;
using System.Drawing;
using System.IO;
using Zaldaren.Video.Encoder;
using Zaldaren.Video.Encoder.MediaInfo;
using Zaldaren.Configuration;

namespace Zaldaren.Capture.Recording
{
    public sealed class MediaProperties
    {
        private Size cropSize;

        public string FullPath { get; }
        public Size CropSize
        {
            get
            {
                // Reports no crop when the crop equals the movie size or is larger in either
                // dimension. For a 1280×720 movie, 1280×720 and 1300×700 both give Size.Empty,
                // while 800×600 is returned.
                if (this.MovieSize == this.cropSize || (this.cropSize.Width > this.MovieSize.Width || this.cropSize.Height > this.MovieSize.Height))
                {
                    return Size.Empty;
                }
                return cropSize;
            }
            private set
            {
                cropSize = value;
            }
        }

        public Size MovieSize { get; private set; }

        public int Duration { get; set; }
        public float FrameRate { get; set; }

        public static MediaProperties CreateFromFfmpegInfo(string filepath, Size outputSize)
        {
            var model = new MediaProperties(filepath);
            FfmpegMediaInfoService.GetMediaFileInfoStatic(filepath, out var duration, out var filesize, out var frameCount, out var framesPerSecond, out var mediaType);
            // The other values the service returns are discarded, and the duration is rounded to a
            // whole number.
            model.Duration = (int)Math.Round(duration, 0);
            model.CropSize = outputSize;
            model.MovieSize = outputSize;
            return model;
        }
        private MediaProperties(string filepath)
        {
            this.FullPath = filepath;
        }

        public bool Succeeded
        {
            get
            {
                return File.Exists(this.FullPath);
            }
        }
    }
}
