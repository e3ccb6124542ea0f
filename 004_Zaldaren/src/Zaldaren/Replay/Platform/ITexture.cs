/*
 * Disposable Direct3D 9 texture wrapper that exposes its pointer, frame and physical sizes, its
 * format, and a settable alpha texture.
 */
using System;
using System.Drawing;
using Zaldaren.Drawing;

namespace Zaldaren.Replay.Platform {
    unsafe interface ITexture : IDisposable {
        IDirect3DTexture9* Ptr { get; }
        FrameSize FrameSize { get; }
        Size PhysicalSize { get; }
        _D3DFORMAT Format { get; }

        ITexture AlphaTexture { get; set; }
    }
}
