/*
 * Completion arguments for a video thumbnail request. The base UserState carries the video file
 * path, and Thumbnail holds the resulting image.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace Zaldaren.Design.Video
{
    public sealed class VideoThumbnailEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Thumbnail
        /// </summary>
        public Image Thumbnail { get; }

        public VideoThumbnailEventArgs(Exception error, bool cancelled, string videoFilePath, Image thumbnail) : base(error, cancelled, videoFilePath)
        {
            Thumbnail = thumbnail;
        }
    }
}
