/*
 * Video variant of IFFmpegStream with stream info and two ways to fill a FrameView.
 */
using Zaldaren.Replay.Model.Media;

namespace Zaldaren.Replay.Platform {
    unsafe interface IFFmpegVideoStream : IFFmpegStream {
        VideoStreamInfo Info { get; }

        void GetCurrentFrame(ref FrameView frame);
        void GetCurrentFrameOrLast(ref FrameView frame);
    }
}
