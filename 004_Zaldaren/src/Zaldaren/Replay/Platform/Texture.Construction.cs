namespace Zaldaren.Replay.Platform
{
abstract partial class Texture
{
    /// <summary>
    /// The allocator decides the physical size; the frame size is clamped to it.
    /// </summary>
    protected Texture(Zaldaren.Drawing.FrameSize frameSize, _D3DFORMAT format, IDeviceAllocator allocator)
    {
        this.allocator = allocator;
        this.format = format;
        this.physicalSize = allocator.GetTextureSize(frameSize.Resolution);
        this.frameSize = PreservePhysicalSize(frameSize, this.physicalSize);
        this.texture = new TexturePointer();
        this.alphaTexture = new msclr.TextureHandle();
    }

    /// <summary>Releases the Direct3D texture and the GC pressure reported for it.</summary>
    protected virtual void DisposeUnmanagedAllocations()
    {
        this.texture.reset();
    }
}
}
