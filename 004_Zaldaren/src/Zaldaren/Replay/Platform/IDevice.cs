/*
 * Declares the Direct3D 9 device abstraction and its helpers: a device view, an allocator that
 * creates textures of several kinds, clients that allocate and release device resources, and a set
 * that those clients join and leave.
 */
using System;
using System.Drawing;
using Zaldaren.Drawing;

namespace Zaldaren.Replay.Platform {
    unsafe interface IDevice {
        IDirect3DDevice9* Ptr { get; }
        IntPtr Id { get; }
        Size Resolution { get; }
        AspectRatio AspectRatio { get; }
    }

    interface IDeviceAllocator {
        IntPtr Id { get; }
        Size Resolution { get; }
        AspectRatio AspectRatio { get; }

        /// <summary>
        /// Maps a requested size to a texture size; each allocate method takes a size and a format,
        /// writes the created texture through a double pointer, and returns a _D3DFORMAT.
        /// </summary>
        Size GetTextureSize(Size targetSize);

        unsafe _D3DFORMAT AllocateStaticTexture(Size targetSize, _D3DFORMAT format, IDirect3DTexture9** texture);
        unsafe _D3DFORMAT AllocateDynamicTexture(Size targetSize, _D3DFORMAT format, IDirect3DTexture9** texture);
        unsafe _D3DFORMAT AllocateRenderTexture(Size targetSize, _D3DFORMAT format, IDirect3DTexture9** texture);
        unsafe _D3DFORMAT AllocateMemoryTexture(Size targetSize, _D3DFORMAT format, IDirect3DTexture9** texture);

        unsafe void Trash(ATL.NativeResource* resource);
    }
    
    interface IDeviceClient {
        void AllocateDeviceResources(IDeviceAllocator allocator);
        void ReleaseDeviceResources();
    }

    interface IDeviceClientSet {
        void Add(IDeviceClient client);
        void Remove(IDeviceClient client);
    }
}
