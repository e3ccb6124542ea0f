using FFmpeg.AutoGen;
using static Zaldaren.Replay.Platform.Ffmpeg;

namespace Zaldaren.Replay.Platform {
    /// <summary> Owns a resampling context and frees it when reset. </summary>
    class AutoSwrContext : SwrContextHandle {
        public unsafe void resetPtr(SwrContext* p) {
            // swr_free accepts an empty handle and clears the field it is given.
            SwrContext* old = Context;
            swr_free(&old);
            Context = p;
        }
    }
}
