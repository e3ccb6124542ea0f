using FFmpeg.AutoGen;
using static Zaldaren.Replay.Platform.Ffmpeg;

namespace Zaldaren.Replay.Platform {
    /// <summary> Owns an output's format context (the mux closes its file first) and frees it when reset. </summary>
    class AutoTargetAVFormatContext : AVFormatContextHandle {
        public unsafe void resetPtr(AVFormatContext* p) {
            // avformat_free_context accepts null.
            avformat_free_context(contextPointer);
            contextPointer = p;
        }
    }
}
