using Zaldaren;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.InteropServices;
using Interop;
using Zaldaren.Drawing;
using Zaldaren.Collections.Generic;
using Zaldaren.Replay.Model.Media;

namespace Zaldaren.Replay.Platform
{
    internal sealed unsafe class Device
        : IDevice, IDisposable
    {
        const uint D3DCAPS2_DYNAMICTEXTURES = 0x20000000;
        const uint D3DPTEXTURECAPS_POW2 = 0x00000002;
        const uint D3DPTEXTURECAPS_SQUAREONLY = 0x00000020;
        const uint D3DPTFILTERCAPS_MINFLINEAR = 0x00000200;
        const uint D3DPTFILTERCAPS_MINFANISOTROPIC = 0x00000400;
        const uint D3DPTFILTERCAPS_MINFPYRAMIDALQUAD = 0x00000800;
        const uint D3DPTFILTERCAPS_MINFGAUSSIANQUAD = 0x00001000;
        const uint D3DPTFILTERCAPS_MIPFLINEAR = 0x00020000;
        const uint D3DPTFILTERCAPS_MAGFLINEAR = 0x02000000;
        const uint D3DPTFILTERCAPS_MAGFANISOTROPIC = 0x04000000;
        const uint D3DPTFILTERCAPS_MAGFPYRAMIDALQUAD = 0x08000000;
        const uint D3DPTFILTERCAPS_MAGFGAUSSIANQUAD = 0x10000000;

        /// <summary>
        /// Tracks the clients that hold device resources so that they can all be allocated or
        /// released together. Every access locks the list.
        /// </summary>
        private class ClientSet
            : IDeviceClientSet, IDisposable
        {
            readonly List<IDeviceClient> set;
            public ClientSet()
            {
                this.set = new List<IDeviceClient>();
            }

            private void Synchronize()
            {
                // Taking and releasing the lock straight away makes Dispose wait for any Add,
                // Remove or AllocateAll/ReleaseAll already running on another thread.
                lock (set)
                {
                }
            }

            protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    Synchronize();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            #region members

            public virtual void Add(IDeviceClient client)
            {
                lock (set)
                {
                    // Adding the same client twice throws InvalidOperationException, so each
                    // client is allocated and released at most once per pass.
                    if (set.IndexOfReference(client) != -1)
                    {
                        throw new InvalidOperationException("Client already added");
                    }

                    set.Add(client);
                }
            }

            public virtual void Remove(IDeviceClient client)
            {
                lock (set)
                {
                    int index = set.IndexOfReference(client);

                    // Removing a client that is not in the set throws rather than being ignored.
                    if (index == -1)
                    {
                        throw new InvalidOperationException("Client not in set");
                    }

                    set.RemoveAt(index);
                }
            }

            public void AllocateAll(IDeviceAllocator allocator)
            {
                // The lock is held for the whole loop, so other threads cannot change the set
                // mid-pass. The lock is reentrant, so a callback on this thread that calls Add or
                // Remove changes the list during the foreach, and the enumerator throws.
                lock (set)
                {
                    foreach (IDeviceClient client in set)
                    {
                        client.AllocateDeviceResources(allocator);
                    }
                }
            }

            public void ReleaseAll()
            {
                lock (set)
                {
                    foreach (IDeviceClient client in set)
                    {
                        client.ReleaseDeviceResources();
                    }
                }
            }

            #endregion
        }

        private class Allocator
            : IDeviceAllocator, IDisposable
        {
            Device parent;
            readonly OwnedEgHandle set_trash;

            public virtual nint Id
            {
                get
                {
                    return parent.Id;
                }
            }

            public virtual Size Resolution
            {
                get
                {
                    return parent.Resolution;
                }
            }

            public virtual AspectRatio AspectRatio
            {
                get
                {
                    return parent.AspectRatio;
                }
            }

            /// <summary>
            /// Returns the texture size to allocate for a target. The steps run in a fixed order:
            /// floor each side at 1, round for the power-of-two cap, pad to square, then clamp to
            /// the device maximum. The clamp comes last, so the device limit overrides the rounding
            /// and padding. Example: a 0 by 300 target starts as 1 by 300. On a device needing only
            /// square textures it becomes 300 by 300, and each side is then capped at
            /// MaxTextureWidth/MaxTextureHeight.
            /// </summary>
            public virtual Size GetTextureSize(Size targetSize)
            {
                var width = Math.Max(targetSize.Width, 1);
                var height = Math.Max(targetSize.Height, 1);

                if (parent.CheckTextureCaps(D3DPTEXTURECAPS_POW2))
                {
                    width = NativeMethods.pow2ceil(width);
                    height = NativeMethods.pow2ceil(height);
                }

                // If square textures are required, pad the square textures to the size of the larger dim
                if (parent.CheckTextureCaps(D3DPTEXTURECAPS_SQUAREONLY))
                {
                    height = Math.Max(width, height);
                    width = height;
                }

                width = Math.Min(width, parent.MaxTextureWidth);
                height = Math.Min(height, parent.MaxTextureHeight);

                return new Size(width, height);
            }

            /// <summary>
            /// Resources that pass IsManaged are not queued. Others get pushed and given an extra
            /// reference, which keeps them alive until EmptyTrash. Both steps happen under the
            /// trash lock.
            /// </summary>
            // Direct3D 9's usages and pools for the four kinds of texture.
            const uint D3DUSAGE_RENDERTARGET = 0x1;
            const uint D3DUSAGE_DYNAMIC = 0x200;
            const int D3DPOOL_DEFAULT = 0;
            const int D3DPOOL_MANAGED = 1;
            const int D3DPOOL_SYSTEMMEM = 2;

            /// <summary>
            /// Creates a one-level texture of the size the device allows for the target and
            /// returns its format; a failing HRESULT is thrown.
            /// </summary>
            _D3DFORMAT AllocateTexture(Size targetSize, _D3DFORMAT format, uint usage, int pool, IDirect3DTexture9** texture)
            {
                var size = GetTextureSize(targetSize);
                Marshal.ThrowExceptionForHR(Module1.CreateTexture(parent.Ptr, (uint)size.Width, (uint)size.Height, 1, usage, format, pool, texture));
                return format;
            }

            public virtual _D3DFORMAT AllocateStaticTexture(Size targetSize, _D3DFORMAT format, IDirect3DTexture9** texture)
            {
                return AllocateTexture(targetSize, format, 0, D3DPOOL_MANAGED, texture);
            }

            public virtual _D3DFORMAT AllocateDynamicTexture(Size targetSize, _D3DFORMAT format, IDirect3DTexture9** texture)
            {
                return AllocateTexture(targetSize, format, D3DUSAGE_DYNAMIC, D3DPOOL_DEFAULT, texture);
            }

            public virtual _D3DFORMAT AllocateRenderTexture(Size targetSize, _D3DFORMAT format, IDirect3DTexture9** texture)
            {
                return AllocateTexture(targetSize, format, D3DUSAGE_RENDERTARGET, D3DPOOL_DEFAULT, texture);
            }

            public virtual _D3DFORMAT AllocateMemoryTexture(Size targetSize, _D3DFORMAT format, IDirect3DTexture9** texture)
            {
                return AllocateTexture(targetSize, format, 0, D3DPOOL_SYSTEMMEM, texture);
            }

            public virtual void Trash(ATL.NativeResource* resource)
            {
                if (!NativeMethods.IsManaged(resource))
                {
                    lock (set_trash)
                    {
                        NativeMethods.TrashPush(set_trash.GetEgPointer(), resource);
                        NativeMethods.AddRef(resource);
                    }
                }
            }

            /// <summary>
            /// Empties the trash queue under the same lock that Trash uses, so a push cannot
            /// interleave with the empty.
            /// </summary>
            public void EmptyTrash()
            {
                lock (set_trash)
                {
                    NativeMethods.TrashEmpty(set_trash.GetEgPointer());
                }
            }

            public void NoOp()
            {
            }

            #region IDisposable

            protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    set_trash.Dispose();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            #endregion
        }

        DeviceOptions options;

        readonly OwnedDirect3D9Handle direct3D;
        readonly OwnedPresentParametersHandle presentParameters;
        readonly OwnedDirect3DDeviceHandle device;
        readonly OwnedDirect3DCapsHandle caps;
        readonly Allocator allocator;
        readonly ClientSet set_clients;
        readonly SafeTextureHandle blankTexture;

        public ITexture BlankTexture
        {
            get
            {
                return blankTexture.GetTexture();
            }
        }

        private void DestroyDeviceResources()
        {
            allocator.EmptyTrash();            
        }

        public IDirect3DDevice9* Ptr
        {
            get
            {
                return this.device.GetDevicePointer();
            }
        }

        public nint Id
        {
            get
            {
                // The native device pointer is used as the device's identity value.
                return new IntPtr(Ptr);
            }
        }

        public Size Resolution
        {
            get
            {
                return this.fs.Resolution;
            }
        }

        public AspectRatio AspectRatio
        {
            get
            {
                return this.fs.AspectRatio;
            }
        }

        public AspectRatio PixelAspectRatio
        {
            get
            {
                return this.fs.PixelAspectRatio;
            }
        }

        /// <summary>
        /// Picks the best minification filter the caps report, in this order: Gaussian quad,
        /// pyramidal quad, anisotropic, linear. Point is used when none is reported or when
        /// TextureFilter is off.
        /// </summary>
        private _D3DTEXTUREFILTERTYPE GetMinFilterType()
        {
            if (options.TextureFilter)
            {
                var ptr = caps.GetCapsPointer();

                if ((ptr->TextureFilterCaps & D3DPTFILTERCAPS_MINFGAUSSIANQUAD) != 0)
                {
                    return _D3DTEXTUREFILTERTYPE.D3DTEXF_GAUSSIANQUAD;
                } 
                
                if ((ptr->TextureFilterCaps & D3DPTFILTERCAPS_MINFPYRAMIDALQUAD) != 0)
                {
                    return _D3DTEXTUREFILTERTYPE.D3DTEXF_PYRAMIDALQUAD;
                }
                
                if ((ptr->TextureFilterCaps & D3DPTFILTERCAPS_MINFANISOTROPIC) != 0)
                {
                    return _D3DTEXTUREFILTERTYPE.D3DTEXF_ANISOTROPIC;
                }
                
                if ((ptr->TextureFilterCaps & D3DPTFILTERCAPS_MINFLINEAR) != 0)
                {
                    return _D3DTEXTUREFILTERTYPE.D3DTEXF_LINEAR;
                }
            }

            return _D3DTEXTUREFILTERTYPE.D3DTEXF_POINT;
        }

        /// <summary>
        /// With TextureFilter off this returns NONE, which turns off sampling between mip levels.
        /// With it on, linear is used if reported and point otherwise.
        /// </summary>
        private _D3DTEXTUREFILTERTYPE GetMipFilterType()
        {
            if (options.TextureFilter)
            {
                var ptr = caps.GetCapsPointer();

                if ((ptr->TextureFilterCaps & D3DPTFILTERCAPS_MIPFLINEAR) != 0)
                {
                    return _D3DTEXTUREFILTERTYPE.D3DTEXF_LINEAR;
                }

                return _D3DTEXTUREFILTERTYPE.D3DTEXF_POINT;
            }

            return _D3DTEXTUREFILTERTYPE.D3DTEXF_NONE;
        }

        /// <summary>
        /// Uses the same preference order as the minification filter, checked against the
        /// magnification bits.
        /// </summary>
        private _D3DTEXTUREFILTERTYPE GetMagFilterType()
        {
            if (options.TextureFilter)
            {
                var ptr = caps.GetCapsPointer();

                if ((ptr->TextureFilterCaps & D3DPTFILTERCAPS_MAGFGAUSSIANQUAD) != 0)
                {
                    return _D3DTEXTUREFILTERTYPE.D3DTEXF_GAUSSIANQUAD;
                }

                if ((ptr->TextureFilterCaps & D3DPTFILTERCAPS_MAGFPYRAMIDALQUAD) != 0)
                {
                    return _D3DTEXTUREFILTERTYPE.D3DTEXF_PYRAMIDALQUAD;
                }

                if ((ptr->TextureFilterCaps & D3DPTFILTERCAPS_MAGFANISOTROPIC) != 0)
                {
                    return _D3DTEXTUREFILTERTYPE.D3DTEXF_ANISOTROPIC;
                }

                if ((ptr->TextureFilterCaps & D3DPTFILTERCAPS_MAGFLINEAR) != 0)
                {
                    return _D3DTEXTUREFILTERTYPE.D3DTEXF_LINEAR;
                }
            }

            return _D3DTEXTUREFILTERTYPE.D3DTEXF_POINT;
        }

        public unsafe int MaxTextureWidth
        {
            get
            {
                return (int)caps.GetCapsPointer()->MaxTextureWidth;
            }
        }

        public unsafe int MaxTextureHeight
        {
            get
            {
                return (int)caps.GetCapsPointer()->MaxTextureHeight;
            }
        }

        FrameSize fs;
        public Zaldaren.Drawing.FrameSize FrameSize {
            get { return fs; }
            set { fs = value; }
        }        

        public unsafe bool SupportsDynamicTextures
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return (caps.GetCapsPointer()->Caps2 & D3DCAPS2_DYNAMICTEXTURES) != 0;
            }
        }

        public unsafe bool RequiresPow2Textures
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return (caps.GetCapsPointer()->TextureCaps & D3DPTEXTURECAPS_POW2) == D3DPTEXTURECAPS_POW2;
            }
        }

        public unsafe bool RequiresSquareTextures
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return (caps.GetCapsPointer()->TextureCaps & D3DPTEXTURECAPS_SQUAREONLY) == D3DPTEXTURECAPS_SQUAREONLY;
            }
        }

        /// <summary>
        /// All the requested bits must be set, so passing several bits tests them together, and
        /// passing zero returns true. The same holds for the address and op checks below.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool CheckTextureCaps(uint capsBits)
        {
            return (caps.GetCapsPointer()->TextureCaps & capsBits) == capsBits;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool CheckTextureAddressCaps(uint capsBits)
        {
            return (caps.GetCapsPointer()->TextureAddressCaps & capsBits) == capsBits;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool CheckTextureOpCaps(uint capsBits)
        {
            return (caps.GetCapsPointer()->TextureOpCaps & capsBits) == capsBits;
        }

        public Size GetTextureSize(Size targetSize)
        {
            return this.allocator.GetTextureSize(targetSize);
        }

        public IStaticTexture CreateStaticTexture(Zaldaren.Drawing.FrameSize frameSize, _D3DFORMAT format)
        {
            return new StaticTexture(frameSize, format, (IDeviceAllocator)this.allocator);
        }

        public IStaticTexture CreateStaticTexture(ITexture texture)
        {
	        return new StaticTexture(texture, (IDeviceAllocator)this.allocator);
        }

        public IStaticTexture CreateStaticTexture(Image image, AspectRatio aspectRatio)
        {
            return new StaticTexture(image, aspectRatio, (IDeviceAllocator)this.allocator);
        }

        public IStaticTexture CreateStaticTexture(Image image)
        {
	        var aspectRatio = image.AspectRatio();

            return new StaticTexture(image, aspectRatio, (IDeviceAllocator)this.allocator);
        }

        public IDynamicTexture CreateDynamicTexture(Zaldaren.Drawing.FrameSize frameSize, _D3DFORMAT format)
        {
            return new DynamicTexture(frameSize, format, allocator, set_clients);
        }

        public IRenderTexture CreateRenderTexture(Zaldaren.Drawing.FrameSize frameSize, _D3DFORMAT format)
        {
            return new RenderTexture(frameSize, format, allocator, set_clients);
        }

        public IMemoryTexture CreateMemoryTexture(Zaldaren.Drawing.FrameSize frameSize, _D3DFORMAT format)
        {
            return new MemoryTexture(frameSize, format, allocator, set_clients);
        }

        public void EmptyTrash()
        {
            allocator.EmptyTrash();
        }

        #region IDisposable

        /// <summary>
        /// Each step is nested in finally blocks, so every later step still runs when an earlier
        /// one throws. If several throw, only the last exception propagates. The trash is emptied
        /// first, while the device is still alive. Textures, clients, the allocator and the caps
        /// follow. The device, present parameters and the Direct3D object go last.
        /// </summary>
        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DestroyDeviceResources();
                }
                finally
                {
                    try
                    {
                        this.blankTexture.Dispose();
                    }
                    finally
                    {
                        try
                        {
                            this.set_clients.Dispose();
                        }
                        finally
                        {
                            try
                            {
                                this.allocator.Dispose();
                            }
                            finally
                            {
                                try
                                {
                                    this.caps.Dispose();
                                }
                                finally
                                {
                                    try
                                    {
                                        this.device.Dispose();
                                    }
                                    finally
                                    {
                                        try
                                        {
                                            this.presentParameters.Dispose();
                                        }
                                        finally
                                        {
                                            this.direct3D.Dispose();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
