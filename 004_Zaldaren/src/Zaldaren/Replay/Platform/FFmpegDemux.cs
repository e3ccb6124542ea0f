using FFmpeg.AutoGen;
using System;
using System.Collections.Generic;
using Zaldaren.Replay.Model.Media;

using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Zaldaren.Design;

namespace Zaldaren.Replay.Platform
{
    /// <summary>
    /// Provides the demuxing abilities of FFmpeg wrapped in a native C# type. The default stream-selected
    /// is of place index 0 in the appropriate stream collection.
    /// </summary>
    unsafe internal partial class FFmpegDemux : ReferenceCounted, IDemux
    {
        /// <summary>
        /// The minimum number of threads coercable from the FFmpeg codecs. NOTE: Kept at a small value to limit
        /// memory utilization (reduces the memory of frame buffers per thread).
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification="False Positive")]
        private const int MinThreadCount = 4;

        /// <summary>
        /// The relative tolerance provided.
        /// </summary>
        private static readonly RationalTime FrameTimeTolerance = RationalTime.FromMilliseconds(Rational.Param(200));

        /// <summary>
        /// The relative tolerance normally provided.
        /// </summary>
        private static readonly RationalTime NotableFrameTimeTolerance = RationalTime.FromMilliseconds(Rational.Param(500));

        /// <summary>
        /// One-seconds with no tolerance (by definition)
        /// </summary>
        private static readonly RationalTime OneSecondTimeTolerance = RationalTime.FromSeconds(Rational.Param(1));

        /// <summary>
        /// A rather low duration for a frame period indicating what we forsee as the highest possible frame-rate
        /// observable today (120 frames per second).
        /// </summary>
        private static readonly RationalTime HighFrameRateDuration = RationalTime.FromSeconds(Rational.Param(1) / Rational.Param(120));

        /// <summary>
        /// The frame period of the lowest supported frame-rate (10 frames per second).
        /// </summary>
        private static readonly RationalTime LowFrameRateDuration = RationalTime.FromSeconds(Rational.Param(1) / Rational.Param(10));

        /// <summary>
        /// A one-millisecond frame period, accepted regardless of the frame-rate limits.
        /// </summary>
        private static readonly RationalTime MillisecondDuration = RationalTime.FromSeconds(Rational.Param(1) / Rational.Param(1000));



        /// <summary>
        /// Tracks the globally unique identifier of this stream's media file.
        /// </summary>
        private readonly Guid _sourceId;
        
        /// <summary>
        /// The pointer maintaining this media and its streams.
        /// </summary>
        private readonly AutoSourceAVFormatContext _format;

        /// <summary>
        /// The critical section owned by this demuxer.
        /// </summary>
        private readonly AutoCritSec _critSec;

        /// <summary>
        /// A list containing all active and inactive streams that are part of this file.
        /// </summary>
        private readonly List<IFFmpegStream> _streams;

        /// <summary>
        /// A list of only the video streams.
        /// </summary>
        private readonly List<IFFmpegVideoStream> _videoStreams;

        /// <summary>
        /// A list of only the audio streams.
        /// </summary>
        private readonly List<IFFmpegAudioStream> _audioStreams;

        /// <summary>
        /// The index of the last populated input packet.
        /// </summary>
        private int _lastPumpIndex = 0;

        /// <summary>
        /// This id is the sole identity used by Equals and GetHashCode.
        /// </summary>
        public virtual Guid SourceId { get { return _sourceId; } }

        /// <summary>
        /// The file name reported from FFmpeg.
        /// </summary>
        public string FileName { get { return NativeMethods.ptrToStringUtf8(_format.get()->filename); } }

        #region IDemux
        /// <summary>
        /// The number of video streams discovered in this media file.
        /// </summary>
        public virtual int VideoCount { get { return _videoStreams.Count; } }

        /// <summary>
        /// Accessor to individual video streams.
        /// </summary>
        public virtual VideoStreamInfo GetVideoInfo(int i) { return _videoStreams[i].Info; }

        /// <summary>
        /// The number of audio streams discovered in this media file.
        /// </summary>
        public virtual int AudioCount { get { return _audioStreams.Count; } }

        /// <summary>
        /// Accessor to individual audio streams.
        /// </summary>
        public virtual AudioStreamInfo GetAudioInfo(int i) { return _audioStreams[i].Info; }
        #endregion

        /// <summary>
        /// Quickly determines if seeking is actually implemented in the underlying media file. Some media-files
        /// do not actually implement some seeking mechanisms.
        /// </summary>
        /// <returns></returns>
        public virtual bool TestSeekWorksCorrectly()
        {
            // Pre-roll in order to test zero is functional
            if (NativeMethods.av_seek_frame(_format.get(), -1, 0, (int)AVSEEK_FLAG.AVSEEK_FLAG_BACKWARD) < 0)
                return false;

            // Test to see if we get a seek error in the middle of the media
            RationalTime ultraFuture = Duration / Rational.Param(2);
            // With stream index -1, av_seek_frame takes the timestamp in AV_TIME_BASE units
            // (microseconds), hence the conversion. A 10 s file seeks to 5,000,000. A true result
            // leaves the file positioned back at the start.
            if (NativeMethods.av_seek_frame(_format.get(), -1, FFmpegHelper.RationalTimeToAvTime(ultraFuture), (int)AVSEEK_FLAG.AVSEEK_FLAG_BACKWARD) < 0)
                return false;

            // Can we actually go back to the beginning afterwards?
            return  NativeMethods.av_seek_frame(_format.get(), -1, 0, (int)AVSEEK_FLAG.AVSEEK_FLAG_BACKWARD) >= 0;
        }

        /// <param name="other"></param>
        /// <returns></returns>
        public virtual bool Equals(FFmpegDemux other)
        {
            // Two demuxers with the same source id compare equal whatever their stream or position
            // state, which matches GetHashCode.
            return null != other && _sourceId.Equals(other._sourceId);
        }

        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as FFmpegDemux);
        }

        /// <returns></returns>
        public override int GetHashCode()
        {
            return _sourceId.GetHashCode();
        }


        /// <summary>
        /// Discriminator on the suitability of an audio stream for readback; currently there is none.
        /// </summary>
        /// <param name="stream">The stream to test</param>
        /// <returns><c>true</c> if the stream is readable</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "stream", Justification = "TODO")]
        static private bool IsStreamSupported(IFFmpegAudioStream stream)
        {
            
            // Every audio stream is accepted.
            return true;
        }

        /// <summary>
        /// Discriminator on the suitability of a video stream for readback; some formats clearly do not work
        /// with our backends. There is a fairly low tolerence upper and lower for video stream rates.
        /// </summary>
        /// <param name="stream">The stream ot test</param>
        /// <returns><c>true</c> if the stream is readable</returns>
        static private bool IsStreamSupported(IFFmpegVideoStream stream)
        {
            RationalTime frameDuration = stream.Info.FrameDuration;
            // Accepts frame durations from 1/120 s to 1/10 s inclusive (10 to 120 fps), plus
            // exactly 1 ms. For example, 25 fps (40 ms) passes, 5 fps (200 ms) fails and 240 fps
            // (about 4.2 ms) fails.
            if (frameDuration != MillisecondDuration && (frameDuration < HighFrameRateDuration || LowFrameRateDuration < frameDuration))
                return false;

            return true;
        }

        /// <summary>
        /// Reinterprets the collected set of streams into specific collections for readback. Although FFmpeg allows
        /// for multiple readable streams at the same time, this class keeps track of a list of video and audio
        /// streams for selection as sources.
        /// </summary>
        private void ClassifyStreams()
        {
            // Streams are visited in file order. A colour part with a matching alpha becomes one
            // joined stream. Alpha parts are never listed on their own, even when no colour part
            // claims them. Video with no or another channel part is listed as is. Streams that are
            // neither video nor audio stay only in _streams.
            for (int i = 0; i < _streams.Count; ++i)
            {
                var vStream = _streams[i] as IFFmpegVideoStream;
                if (vStream != null)
                {
                    string channelPart = vStream.GetMetadata(FFmpegHelper.ChannelPartMetadataKey);
                    // Matching is case-insensitive. Missing metadata matches neither value, so
                    // such a stream is listed as plain video.
                    if (String.Equals(channelPart, FFmpegHelper.ChannelPartMetadataValueColor, StringComparison.OrdinalIgnoreCase))
                    {
                        var transparent = FindAlpha(vStream);
                        _videoStreams.Add(transparent != null ? new FFmpegJoinedChannelVideoStream(vStream, transparent) : vStream);
                        
                    }
                    else if (!String.Equals(channelPart, FFmpegHelper.ChannelPartMetadataValueAlpha, StringComparison.OrdinalIgnoreCase))
                    {
                        _videoStreams.Add(vStream);
                        
                    }
                    
                }
                
                else
                {
                    var aStream = _streams[i] as IFFmpegAudioStream;
                    if (aStream != null)
                    {
                        _audioStreams.Add(aStream);
                        
                    }
                }
            }
        }

        /// <summary>
        /// Given a video stream with the indicator of being part of a multi-part stream, this method determines the
        /// aggregate video stream of alpha. If none is found or the stream specifies this is not part of a multi-stream
        /// then <c>null</c> is returned.
        /// </summary>
        /// <param name="colorStream">The presumed part one of two parts with the alpha order.</param>
        /// <returns>The corresponding alpha, or <c>null</c> if none exists</returns>
        private IFFmpegVideoStream FindAlpha(IFFmpegVideoStream colorStream)
        {
            // A colour stream without a group name is never paired and is listed alone.
            string channelGroup = colorStream.GetMetadata(FFmpegHelper.ChannelGroupMetadataKey);
            if (String.IsNullOrEmpty(channelGroup))
                return null;

            // The first alpha stream in file order whose group matches (case-insensitively) wins;
            // any later ones are ignored.
            for (int i = 0; i < _streams.Count; ++i)
            {
                var vStream = _streams[i] as IFFmpegVideoStream;
 
                if (vStream != null)
                {
                    string part = vStream.GetMetadata(FFmpegHelper.ChannelPartMetadataKey);
                    string group = vStream.GetMetadata(FFmpegHelper.ChannelGroupMetadataKey);

                    if (String.Equals(part, FFmpegHelper.ChannelPartMetadataValueAlpha, StringComparison.OrdinalIgnoreCase) && String.Equals(group, channelGroup, StringComparison.OrdinalIgnoreCase))
                        return vStream;
                }
            }

            return null;
        }

        private void CheckForErrors()
        {
            // A file with no streams is rejected as invalid.
            if (_format.get()->nb_streams <= 0)
                throw new InvalidMediaException(AssetStatus.Invalid);
        }

        /// <summary>
        /// Pump one or more decoded streams until all are resolved to the supplied absolute time in the media.
        /// </summary>
        /// <param name="position">The absolute time in the media.</param>
        /// <returns>A <see cref="RationalTime"/> representing the earliest position of a frame to reach the
        /// specified position.</returns>
        private RationalTime AdvanceTo(RationalTime position)
        {
            // Starts at zero, so with no active streams the result is zero. While all values are
            // non-negative the latest one is kept: streams at 2 s and 3 s give 3 s. Once any
            // stream returns a negative value, the minimum is kept, so the negative value sticks.
            RationalTime result = RationalTime.Zero;

            foreach (var stream in _videoStreams)
            {
                if (stream.IsActive)
                {
                    var newResult = stream.TryAdvance(position);
                    result = (result < RationalTime.Zero || newResult < RationalTime.Zero ? RationalTime.Min(result, newResult) : RationalTime.Max(result, newResult));
                }
                    
            }

            foreach (var stream in _audioStreams)
            {
                if (stream.IsActive)
                {
                    var newResult = stream.TryAdvance(position);
                    result = (result < RationalTime.Zero || newResult < RationalTime.Zero ? RationalTime.Min(result, newResult) : RationalTime.Max(result, newResult));
                }
                    
            }
            return result;
        }

        /// <summary>
        /// Ends the stream of every active video and audio stream.
        /// </summary>
        private void ResetPosition()
        {
            // Inactive streams are skipped; only active streams are ended.
            foreach (var stream in _videoStreams)
                if (stream.IsActive)
                    stream.EndOfStream();
                    
            foreach (var stream in _audioStreams)
                if (stream.IsActive)
                    stream.EndOfStream();
        }



        #region ReferenceCounted

        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Streams are deactivated before anything is freed. The format context goes last
            // because the stream wrappers hold raw AVStream pointers into it. Each step runs in a
            // finally block so later steps still run.
            if (disposing)
            {
                try
                {
                    Deactivate();
                }
                finally
                {
                    try
                    {
                        base.Dispose(true);
                    }
                    finally
                    {
                        try
                        {
                            _critSec.Dispose();
                        }
                        finally
                        {
                            try
                            {
                                _format.Dispose();
                            }
                            finally
                            {
                            }
                        }
                    }
                }
            }
            else
                base.Dispose(disposing);
        }
        #endregion
    }
}
