/*
 * Dynamic-texture variant of the device client texture: when the base class asks for storage, it
 * requests a dynamic texture of the physical size and current format from the allocator.
 */
namespace Zaldaren.Replay.Platform
{
class DynamicTexture : DeviceClientTexture, IDynamicTexture
{
    public DynamicTexture(Zaldaren.Drawing.FrameSize frameSize, _D3DFORMAT format, IDeviceAllocator allocator, IDeviceClientSet clientSet)
        : base(frameSize, format, allocator, clientSet) { }

    protected override unsafe _D3DFORMAT AllocateTexture(IDeviceAllocator allocator, IDirect3DTexture9** texture)
    {
        var physicalSize = this.PhysicalSize;
        return allocator.AllocateDynamicTexture(physicalSize, this.Format, texture);
    }
}
}
