using System;
using System.Collections.Generic;
using STuple = System.Tuple;

namespace Zaldaren.Replay.Platform
{
    /// <summary>
    /// Holds a D3D texture and a bookkeeping structure so that the device allocator can release the texture
    /// Texture gets released when this instance gets disposed
    /// </summary>
    abstract partial class DeviceClientTexture : Texture, IDeviceClient
    {
        IDeviceClientSet deviceClientSet;

        protected abstract unsafe _D3DFORMAT AllocateTexture(
            IDeviceAllocator allocator,
            IDirect3DTexture9** texture);

        void RemoveFromSet()
        {
            // Removal lets the device allocator stop tracking this texture once it has been
            // disposed.
            deviceClientSet.Remove(this);
        }

        /// <summary>
        /// Pressure is cleared before the pointer is dropped so the GC's accounting for this
        /// texture reaches zero along with the texture itself.
        /// </summary>
        public virtual void ReleaseDeviceResources()
        {
            unsafe
            {
                TexturePointer texture = this.texture;
                texture.MemoryPressure = 0;
				texture.resetPtr(null);
            }
        }

        /// <summary>
        /// Release unmanaged resources and perform other cleanup operations before the
        /// <see cref="DeviceClientTexture"/> is reclaimed by garbage collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The texture is released in the finally block even if leaving the set throws.
                try
                {
                    RemoveFromSet();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                // The set is not touched during finalization, because it is another managed object
                // that may already have been collected.
                base.Dispose(false);
            }
        }
    }
}
