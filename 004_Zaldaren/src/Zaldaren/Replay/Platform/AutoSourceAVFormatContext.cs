using FFmpeg.AutoGen;
using static Zaldaren.Replay.Platform.Ffmpeg;

namespace Zaldaren.Replay.Platform {
    /// <summary> Owns an opened input's format context and closes the input when reset. </summary>
    class AutoSourceAVFormatContext : FormatContextHandle {
        public unsafe void resetPtr(AVFormatContext* p) {
            // avformat_close_input accepts an empty handle.
            AVFormatContext* old = context;
            avformat_close_input(&old);
            context = p;
        }
    }
}
