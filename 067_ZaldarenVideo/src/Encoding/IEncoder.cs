/*
 * Declares the encoder referenced by an encoding package. It loads an input video by file name and
 * holds a time slice, crop window, overlay, encoding methods, export format and output path.
 * EncodeASync takes separate flags for video and audio and returns a bool, and progress and
 * completion arrive as events.
 */
namespace Zaldaren.Video.Encoding
{
    public interface IEncoder
    {
        IVideoTimeSlice TimeSlice { get; set; }
        IVideoCroppingWindow CroppingWindow { get; set; }
        AudioEncodingMethod AudioEncodingMethod { get; set; }
        VideoEncodingMethod VideoEncodingMethod { get; set; }
        Zaldaren.Video.Encoder.ExportVideoFormat VideoEncodingFormat { get; set; }
        Zaldaren.Video.Encoder.IVideoInfo InputVideoInfo { get; set; }
        string OutputFileLocation { get; set; }
        ImageOverlay ImageOverlay { get; set; }
        bool ContentEquals(IEncoder encoder);
        bool EncodeASync(bool encodeVideo, bool encodeAudio);
        void EncodeASyncAbort();
        void LoadInputVideo(string fileName);
        bool EncodeFlush();

        event EncodingInProgressEventHandler EncodingInProgress;
        event EncodingCompleteEventHandler EncodingComplete;
    }
}
