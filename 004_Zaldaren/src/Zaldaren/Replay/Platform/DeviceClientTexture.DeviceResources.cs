namespace Zaldaren.Replay.Platform
{
    abstract partial class DeviceClientTexture
    {
        /// <summary>
        /// Allocates the texture and joins the device's client set, so the device can release it
        /// (device lost) and allocate it again.
        /// </summary>
        protected DeviceClientTexture(Zaldaren.Drawing.FrameSize frameSize, _D3DFORMAT format, IDeviceAllocator allocator, IDeviceClientSet clientSet)
            : base(frameSize, format, allocator)
        {
            this.deviceClientSet = clientSet;
            AllocateDeviceResources(allocator);
            clientSet.Add(this);
        }

        /// <summary>
        /// The allocator returns the format it used; the GC is told of the texture's size (four
        /// bytes a pixel at the physical size).
        /// </summary>
        public virtual void AllocateDeviceResources(IDeviceAllocator allocator)
        {
            unsafe
            {
                IDirect3DTexture9* created = null;
                this.format = AllocateTexture(allocator, &created);
                var size = this.PhysicalSize;
                this.texture.reset(created, (long)size.Width * size.Height * 4);
            }
        }
    }
}
