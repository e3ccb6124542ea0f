using System;
using System.Drawing;
using System.IO;
using Zaldaren.Configuration;
using Zaldaren.Enums;
using Zaldaren.Video.Encoder.MediaInfo;

namespace Zaldaren.Design.Video
{
    /// <summary>
    /// Determines how a video can be used within the application.
    /// </summary>
    public sealed class VideoSupportCalculator
    {
        private readonly AssetType assetType;
        private readonly MediaContainer mediaInfoContainer;
        private readonly FileInfo fileInfo;

        internal AssetType AssetType => assetType;

        internal TimeSpan Duration => mediaInfoContainer.Duration;

        /// <summary>
        /// Uses the first video stream only; files with no video report Size.Empty.
        /// </summary>
        internal Size Resolution => mediaInfoContainer.HasVideo
            ? mediaInfoContainer.VideoStreams[0].Size
            : Size.Empty;

        /// <summary>
        /// A missing file counts as 0 bytes, so it can never reach the large-MP4 re-encode
        /// threshold.
        /// </summary>
        internal long ByteCount => fileInfo?.Length ?? 0L;

        /// <summary>
        /// Indicates whether or not the video is an MP4 that can be played back
        /// on iPhone 4S and up.
        /// </summary>
        public bool IsWidelySupportedMp4 => SupportsiPhone4SPlayback && AssetType == AssetType.LargeMp4;

        /// <summary>
        /// The media container must not be null, because Duration and Resolution read it without a
        /// check.
        /// </summary>
        internal VideoSupportCalculator(AssetType assetType, MediaContainer mediaInfoContainer, FileInfo fileInfo)
        {
            this.assetType = assetType;
            this.mediaInfoContainer = mediaInfoContainer;
            this.fileInfo = fileInfo;
        }

        /// <summary>
        /// Determines if video import files can be played back natively on 
        /// iPhone 4S and up, because Apple's HTTP Live Video Streaming will be used.
        /// </summary>
        private bool SupportsiPhone4SPlayback
        {
            get
            {
                // Short circuit when no movie
                if (!mediaInfoContainer.HasVideo)
                    return false;

                // Based on the requirements to use the Apple HTTP Live Video Streaming
                // http://developer.apple.com/library/ios/#technotes/tn2224/_index.html#//apple_ref/doc/uid/DTS40009745-CH1-CODECREQUIREMENTS
                var videoStream = mediaInfoContainer.VideoStreams[0];
                // Only H.264 in the Baseline, Main or High profile counts; any other codec or
                // profile returns false and leads to a re-encode.
                if (videoStream.VideoEncodingCodec.H264)
                    if (videoStream.VideoEncodingProfile.Baseline || videoStream.VideoEncodingProfile.Main || videoStream.VideoEncodingProfile.High)
                        return true;

                return false;
            }
        }
    }
}
