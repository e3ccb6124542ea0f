/*
 * Declares the full set of encoder settings and the asynchronous encode operations. Audio settings
 * cover an optional mix track and its volume, channels, sampling rate, codec, ADPCM bits and MP3
 * bitrate. Video settings cover codec, bitrate, quantizer, frame rate and size, key frame period,
 * filters, colour levels, cue points, overlay, time slice, output format and file. LoadSourceVideo
 * returns an IVideoInfo of the kind EncodeAsync takes. The read-only properties prefixed
 * EncodeAsync report progress, times and results.
 */
using System.Drawing;
using System.Collections;
using System.Threading;
using Zaldaren.Video.Encoder;

namespace Zaldaren.Video.Encoding
{
    internal interface IVideoEncoder
    {
        string AudioMixTrack { get; set; }
        int AudioMixTrackVolumeLevel { get; set; }
        double AudioVolumeLevel { get; set; }
        AudioChannels AudioChannels { get; set; }
        AudioSamplingRate AudioSamplingRate { get; set; }
        AudioEncodingType AudioEncodingType { get; set; }
        AdpcmBitsPerSample AdpcmBitsPerSample { get; set; }
        MP3BitRate Mp3BitRate { get; set; }
        bool UseMP3AverageBitRateEncoding { get; set; }
        VideoEncodingType VideoEncodingType { get; set; }
        VideoBitRate VideoBitRate { get; set; }
        int Quantizer { get; set; }
        int BufferingTime { get; set; }
        VideoDeinterlacing Deinterlacing { get; set; }
        float FrameRate { get; set; }
        float RelativeFrameRate { get; set; }
        Size FrameSize { get; set; }
        float RelativeFrameSize { get; set; }
        int KeyFramePeriod { get; set; }
        float RelativeKeyFramePeriod { get; set; }
        bool LastFrameIsKeyFrame { get; set; }
        bool UseDeblocking { get; set; }
        IVideoCroppingWindow CroppingWindow { get; set; }
        int BlackRestore { get; set; }
        int WhiteRestore { get; set; }
        bool UseSmoothing { get; set; }
        int GammaLevel { get; set; }
        VideoMotionEstimation MotionEstimation { get; set; }
        VideoNoiseReduction NoiseReduction { get; set; }
        int Brightness { get; set; }
        int Contrast { get; set; }
        /// <summary>
        /// CuePoints is a non-generic ArrayList, so this interface does not fix the element type.
        /// </summary>
        ArrayList CuePoints { get; set; }
        ImageOverlay ImageOverlay { get; set; }
        IVideoTimeSlice TimeSlice { get; set; }
        ExportVideoFormat OutputFormat { get; set; }
        string OutputFile { get; set; }

        bool EncodeAsyncIsEncoding { get; }
        int EncodeAsyncInputTime { get; }
        int EncodeAsyncOutputTime { get; }
        /// <summary>
        /// EncodeAsyncPriority can only be set, and takes a System.Threading ThreadPriority.
        /// </summary>
        ThreadPriority EncodeAsyncPriority { set; }
        float EncodeAsyncPercentage { get; }
        int EncodeAsyncResult { get; }
        string EncodeAsyncResultString { get; }
        EncodingExceptionReason EncodingExceptionReason { get; }

        IVideoInfo LoadSourceVideo(string inputFileName);
        bool EncodeAsync(IVideoInfo videoInfo);
        void EncodeAsyncCancel();
        bool EncodeFlush();
    }
}
