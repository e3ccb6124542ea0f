using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using Zaldaren.Enums;
using Zaldaren.Video.Encoder;

namespace Zaldaren.Video.Encoding
{
    /// <summary>
    /// The encoder that the "FFmpeg" setting selects: reads the source through ffprobe and encodes
    /// it with ffmpeg through <see cref="VideoEncoder"/>; the front end polls the EncodeAsync members.
    /// A result of 0 means success.
    /// </summary>
    internal sealed class FFmpegVideoEncoder : IVideoEncoder
    {
        VideoEncoder encoder;
        Process process;
        double durationMs;
        volatile bool encoding;
        volatile int percentComplete;

        public string AudioMixTrack { get; set; }
        public int AudioMixTrackVolumeLevel { get; set; }
        public double AudioVolumeLevel { get; set; }
        public AudioChannels AudioChannels { get; set; }
        public AudioSamplingRate AudioSamplingRate { get; set; }
        public AudioEncodingType AudioEncodingType { get; set; }
        public AdpcmBitsPerSample AdpcmBitsPerSample { get; set; }
        public MP3BitRate Mp3BitRate { get; set; }
        public bool UseMP3AverageBitRateEncoding { get; set; }
        public VideoEncodingType VideoEncodingType { get; set; }
        public VideoBitRate VideoBitRate { get; set; }
        public int Quantizer { get; set; }
        public int BufferingTime { get; set; }
        public VideoDeinterlacing Deinterlacing { get; set; }
        public float FrameRate { get; set; }
        public float RelativeFrameRate { get; set; }
        public Size FrameSize { get; set; }
        public float RelativeFrameSize { get; set; }
        public int KeyFramePeriod { get; set; }
        public float RelativeKeyFramePeriod { get; set; }
        public bool LastFrameIsKeyFrame { get; set; }
        public bool UseDeblocking { get; set; }
        public IVideoCroppingWindow CroppingWindow { get; set; }
        public int BlackRestore { get; set; }
        public int WhiteRestore { get; set; }
        public bool UseSmoothing { get; set; }
        public int GammaLevel { get; set; }
        public VideoMotionEstimation MotionEstimation { get; set; }
        public VideoNoiseReduction NoiseReduction { get; set; }
        public int Brightness { get; set; }
        public int Contrast { get; set; }
        public ArrayList CuePoints { get; set; }
        public ImageOverlay ImageOverlay { get; set; }
        public IVideoTimeSlice TimeSlice { get; set; }
        public ExportVideoFormat OutputFormat { get; set; }
        public string OutputFile { get; set; }

        public bool EncodeAsyncIsEncoding => encoding;
        public int EncodeAsyncInputTime => (int)(durationMs * percentComplete / 100);
        public int EncodeAsyncOutputTime => EncodeAsyncInputTime;
        public ThreadPriority EncodeAsyncPriority { set { } }
        public float EncodeAsyncPercentage => percentComplete;
        public int EncodeAsyncResult { get; private set; }
        public string EncodeAsyncResultString { get; private set; }
        public EncodingExceptionReason EncodingExceptionReason { get; private set; }

        /// <summary>
        /// Null when the file is missing, unreadable or has no video; EncodingExceptionReason says which.
        /// </summary>
        public IVideoInfo LoadSourceVideo(string inputFileName)
        {
            if (!File.Exists(inputFileName))
            {
                EncodingExceptionReason = EncodingExceptionReason.VideoNotFound;
                return null;
            }
            var media = MediaInfoReader.ReadMediaInfo(inputFileName);
            if (!media.Success)
                EncodingExceptionReason = EncodingExceptionReason.UnknownFormat;
            else if (!media.HasVideo)
                EncodingExceptionReason = media.HasAudio ? EncodingExceptionReason.NoVideo : EncodingExceptionReason.NoVideoAndNoAudio;
            else
            {
                EncodingExceptionReason = EncodingExceptionReason.None;
                var stream = media.VideoStreams[0];
                return new VideoInfo(inputFileName, true, media.HasAudio, media.Duration.TotalMilliseconds, stream.Size, stream.Size, stream.FrameRate, stream);
            }
            return null;
        }

        public bool EncodeAsync(IVideoInfo videoInfo)
        {
            if (videoInfo == null || encoding)
                return false;
            var options = new EncodeVideoOptions(OutputFormat, videoInfo);
            // The quality that the encoding method set: a constant quantizer becomes ffmpeg's constant
            // rate factor (a lower quantizer, a better quality), lossless the standard high quality.
            if (VideoEncodingType == VideoEncodingType.Kq)
            {
                options.VideoQualityType = EncodeQualityType.Custom;
                options.VideoQuality = (byte)Math.Max(0, EncodeStringBuilder.MaximumH264ConstantRateFactor - Quantizer);
            }
            else if (VideoEncodingType == VideoEncodingType.Lossless)
                options.VideoQualityType = EncodeQualityType.Standard;
            var arguments = EncodeStringBuilder.CreateForVideo(videoInfo.FileName, OutputFile, options);
            // A bit rate type encodes at the method's bit rate (kbit/s).
            if (VideoEncodingType is VideoEncodingType.Cbr or VideoEncodingType.Vbr1 or VideoEncodingType.Vbr2 && VideoBitRate != VideoBitRate.None)
                arguments.ConstantVideoBitRate = (int)VideoBitRate / 1000;
            // The cropping window, in the source's pixels; its size is made even, as H.264 needs.
            if (CroppingWindow != null)
            {
                var crop = Rectangle.FromLTRB(CroppingWindow.UpperLeft.X, CroppingWindow.UpperLeft.Y, CroppingWindow.LowerRight.X, CroppingWindow.LowerRight.Y);
                if (crop.Width > 1 && crop.Height > 1)
                    arguments.CropFilter = new CropFilterChainItem(new Rectangle(crop.X, crop.Y, crop.Width & ~1, crop.Height & ~1));
            }
            durationMs = videoInfo.Duration;
            if (TimeSlice != null && TimeSlice.End > TimeSlice.Start)
            {
                arguments.StartTime = TimeSpan.FromMilliseconds(TimeSlice.Start);
                arguments.Duration = TimeSpan.FromMilliseconds(TimeSlice.End - TimeSlice.Start);
                durationMs = TimeSlice.End - TimeSlice.Start;
            }
            percentComplete = 0;
            EncodeAsyncResult = 0;
            EncodeAsyncResultString = string.Empty;
            EncodingExceptionReason = EncodingExceptionReason.None;
            encoder = new VideoEncoder(videoInfo.FileName);
            encoder.EncodingProgress += OnEncodingProgress;
            encoding = true;
            process = encoder.BeginEncode(VideoEncodeReason.VideoEditorExport, OutputFile, arguments.ToString(), durationMs, null);
            if (process != null)
                return true;
            Fail("FFmpeg could not be started.");
            encoding = false;
            return false;
        }

        void OnEncodingProgress(object sender, EncodingProgressEventArgs e)
        {
            if (e.PercentComplete < 100)
            {
                percentComplete = e.PercentComplete;
                return;
            }
            try
            {
                encoder.ThrowIfFailed();
                percentComplete = 100;
            }
            catch (InvalidOperationException ex)
            {
                Fail(ex.Message);
            }
            encoding = false;
        }

        void Fail(string message)
        {
            EncodeAsyncResult = 1;
            EncodeAsyncResultString = message;
            EncodingExceptionReason = EncodingExceptionReason.GeneralFailure;
        }

        public void EncodeAsyncCancel()
        {
            var running = process;
            if (running != null && encoding && !running.HasExited)
                running.Kill();
        }

        /// <summary>
        /// Waits for the running encode to end; true when it succeeded.
        /// </summary>
        public bool EncodeFlush()
        {
            process?.WaitForExit();
            while (encoding)
                Thread.Sleep(10);
            return EncodeAsyncResult == 0;
        }
    }
}
