using FFmpeg.AutoGen;
using Zaldaren.Replay.Model.Media;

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

        /// <summary>Allocates one block for all planes of a width x height picture; the size, or a negative error.</summary>
        public static int av_image_alloc(byte** pointers, int* linesizes, int w, int h, AVPixelFormat pix_fmt, int align)
        {
            return ffmpeg.av_image_alloc(ref *(byte_ptrArray4*)pointers, ref *(int_array4*)linesizes, w, h, pix_fmt, align);
        }

        public static void avformat_free_context(AVFormatContext* s)
        {
            ffmpeg.avformat_free_context(s);
        }

        /// <summary>A new frame with its fields at their defaults (FFmpeg's av_frame_alloc).</summary>
        public static AVFrame* avcodec_alloc_frame()
        {
            return ffmpeg.av_frame_alloc();
        }

        public static void av_frame_free(AVFrame** frame)
        {
            ffmpeg.av_frame_free(frame);
        }

        public static int av_get_bytes_per_sample(AudioSampleFormat sampleFormat)
        {
            return ffmpeg.av_get_bytes_per_sample((AVSampleFormat)sampleFormat);
        }

        /// <summary>
        /// The number of channels in a channel mask: its set bits (FFmpeg has dropped the function of
        /// this name with the masks).
        /// </summary>
        public static int av_get_channel_layout_nb_channels(ulong channelLayout)
        {
            int count = 0;
            for (; channelLayout != 0; channelLayout &= channelLayout - 1)
            {
                count++;
            }
            return count;
        }

        public static void DestroyCritSec(CCritSec* section)
        {
            Module1.DestroyCritSec(section);
        }

        public static void delete(void* p)
        {
            Module1.delete(p);
        }
    }
}
