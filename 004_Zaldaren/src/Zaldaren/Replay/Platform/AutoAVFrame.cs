/*
 * Owns one FFmpeg frame allocated at construction and replaces it through resetPtr, which frees
 * the previous frame with av_frame_free before storing the new pointer.
 */
#region

using System.Diagnostics.CodeAnalysis;
using System;
using FFmpeg.AutoGen;

#endregion

namespace Zaldaren.Replay.Platform
{
    internal unsafe class AutoAVFrame : AVFrameHandle
    {
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "Translating C semantics")]
        public AutoAVFrame()
            : base(Module1.avcodec_alloc_frame())
        {
            // flag is set only after the null check passes, so a failed allocation disposes the
            // base handle before the exception leaves the constructor.
            bool flag = false;
            try
            {
                if (framePointer == null)
                {
                    throw new OutOfMemoryException();
                }
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>Frees the frame held (null is ignored) and takes ownership of p.</summary>
        public void resetPtr(AVFrame* p)
        {
            AVFrame* old = framePointer;
            if (old != null)
            {
                Ffmpeg.av_frame_free(&old);
            }
            framePointer = p;
        }
    }
}
