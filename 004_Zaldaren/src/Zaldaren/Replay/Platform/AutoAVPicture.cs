/*
 * Owns an AVPicture struct and the image buffer its first plane pointer refers to. Reset builds a
 * new picture and frees the old one only after that succeeds; resetPtr frees the current picture
 * and takes the given pointer without allocating.
 */
using FFmpeg.AutoGen;
using System;
using System.Diagnostics.CodeAnalysis;
using static Zaldaren.Replay.Platform.Ffmpeg;

namespace Zaldaren.Replay.Platform {
    class AutoAVPicture : AvPictureOwner {
        [SuppressMessage("Microsoft.Usage",
            "CA2201:DoNotRaiseReservedExceptionTypes",
            Justification = "Translating C semantics")]
        public unsafe void Reset(AVPixelFormat pix_fmt, int width, int height) {
            AVPicture* value = (AVPicture*) av_malloc((uint) sizeof(AVPicture));
            if (value == null) {
                throw new OutOfMemoryException();
            }
            // If the image allocation fails, only the new struct is freed and the current picture
            // stays in place.
            try {
                var size =
                    FFmpegHelper.Check(av_image_alloc((byte**) value, (int*) ((byte*) value + 32), width, height, pix_fmt, 1));
                MemoryPressure = size + 64; // Actually can only be larger, because of padding linesize when allocating the array.
            } catch {
                av_free(value);
                throw;
            }
            AVPicture* old = Picture;
            if (old != null) {
                // Frees the image buffer through the first plane pointer, then the struct itself.
                av_free(*(void**)old);
                av_free(old);
            }
            Picture = value;
        }

        public unsafe void resetPtr(AVPicture* p) {
            AVPicture* old = Picture;
            if (old != null) {
                av_free(*(void**)old);
                av_free(old);
            }

            Picture = p;
        }
    }
}
