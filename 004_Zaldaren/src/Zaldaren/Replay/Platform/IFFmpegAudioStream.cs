/*
 * Audio variant of IFFmpegStream that exposes stream info and fills the current frame.
 */
using Zaldaren.Replay.Model.Media;

namespace Zaldaren.Replay.Platform {
    unsafe interface IFFmpegAudioStream : IFFmpegStream {
        AudioStreamInfo Info { get; }
        void GetCurrentFrame(ref AudioFrameReference2 frame);
    }
}
