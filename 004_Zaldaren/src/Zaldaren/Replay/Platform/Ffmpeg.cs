using FFmpeg.AutoGen;

namespace Zaldaren.Replay.Platform
{
    /// <summary>
    /// The FFmpeg functions that the engine's owners call by their C names, handed on to the
    /// served FFmpeg.AutoGen bindings.
    /// </summary>
    internal static unsafe class Ffmpeg
    {
        public static void* av_malloc(uint size)
        {
            return ffmpeg.av_malloc(size);
        }

        public static void av_free(void* ptr)
        {
            ffmpeg.av_free(ptr);
        }

        public static SwsContext* sws_getCachedContext(SwsContext* context, int srcW, int srcH, AVPixelFormat srcFormat,
            int dstW, int dstH, AVPixelFormat dstFormat, int flags, SwsFilter* srcFilter, SwsFilter* dstFilter, double* param)
        {
            return ffmpeg.sws_getCachedContext(context, srcW, srcH, srcFormat, dstW, dstH, dstFormat, flags, srcFilter,
                dstFilter, param);
        }

        public static void sws_freeContext(SwsContext* swsContext)
        {
            ffmpeg.sws_freeContext(swsContext);
        }

        public static void swr_free(SwrContext** s)
        {
            ffmpeg.swr_free(s);
        }

        public static void avformat_close_input(AVFormatContext** s)
        {
            ffmpeg.avformat_close_input(s);
        }
    }
}
