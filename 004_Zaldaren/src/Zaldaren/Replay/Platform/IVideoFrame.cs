/*
 * Video frame that exposes an FFmpeg pixel format, a size, stride and data pointer arrays, and an
 * alpha frame.
 */
using FFmpeg.AutoGen;
using System.Drawing;
using Zaldaren.Replay.Model.Media;

namespace Zaldaren.Replay.Platform {
    unsafe interface IVideoFrame : IFrame {
        AVPixelFormat Format { get; }
        Size Size { get; }
        int* Stride { get; }
        void** Data { get; }

        IVideoFrame AlphaFrame { get; }
    }
}
