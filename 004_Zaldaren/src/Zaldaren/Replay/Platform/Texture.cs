/*
 * Base for Direct3D 9 textures that keeps the native texture handle, an optional alpha companion
 * texture, the logical frame size, the physical allocation size and the format. Subclasses supply
 * the allocation, and Dispose releases the handles along with any unmanaged allocations.
 */
namespace Zaldaren.Replay.Platform
{
using System;
using ic = System.Runtime.InteropServices;

abstract partial class Texture : ITexture
{
    protected readonly IDeviceAllocator allocator;
    protected readonly TexturePointer texture;
    protected readonly msclr.TextureHandle alphaTexture;

    public unsafe IDirect3DTexture9* Ptr { get { return ((TexturePointer)this.texture).GetPointer(); } }
    public Drawing.FrameSize FrameSize { get { return this.frameSize; } }
    public System.Drawing.Size PhysicalSize { get { return this.physicalSize; } }
    public _D3DFORMAT Format { get { return this.format; } }

    public virtual ITexture AlphaTexture { get { return this.alphaTexture.get(); } set { this.alphaTexture.reset(value); } }

    protected _D3DFORMAT format;
    readonly Zaldaren.Drawing.FrameSize frameSize;
    readonly System.Drawing.Size physicalSize;

    /// <summary>
    /// Keeps the aspect ratio but clamps each side of the resolution to the physical size, so
    /// 1920x1080 in a 1024x1024 allocation becomes 1024x1024.
    /// </summary>
    static Zaldaren.Drawing.FrameSize PreservePhysicalSize(Zaldaren.Drawing.FrameSize frameSize, System.Drawing.Size physicalSize)
    {
        var aspectRatio = frameSize.AspectRatio;
        var resolution = System.Drawing.Size.Empty;
        {
            var temp = frameSize.Resolution;
            var resolutionWidth = System.Math.Min(temp.Width, physicalSize.Width);
            var resolutionHeight = System.Math.Min(temp.Height, physicalSize.Height);
            resolution = new System.Drawing.Size(resolutionWidth, resolutionHeight);
        }
        return new Zaldaren.Drawing.FrameSize(resolution, aspectRatio);
    }

    protected virtual void Dispose([ic::MarshalAs(ic::UnmanagedType.U1)] bool disposing)
    {
        // DisposeUnmanagedAllocations runs first; then the alpha texture handle and the main
        // texture are disposed as the using scopes close.
        if (disposing)
        using (texture)
        using (this.alphaTexture)
            this.DisposeUnmanagedAllocations();
    }
    public void Dispose() { this.Dispose(true); GC.SuppressFinalize(this); }
}
}
