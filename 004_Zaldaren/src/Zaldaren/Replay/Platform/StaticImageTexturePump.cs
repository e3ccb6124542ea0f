using System;
using System.Runtime.InteropServices;
using Zaldaren.Drawing;
using Zaldaren.Replay.Model.Media;
using Zaldaren.Replay.Model.Project;
using Interop;

namespace Zaldaren.Replay.Platform
{
    /// <summary>
    /// Supplies one bitmap as the texture for every position, so Load and Seek have nothing to do.
    /// </summary>
    internal class StaticImageTexturePump : ITexturePump
    {
        private readonly System.Drawing.Bitmap image;
        private readonly VideoStreamInfo info;
        private readonly SafeTextureHandle texture;

	    public virtual VideoStreamInfo Info => info;

		public virtual void ReleaseDeviceResources()
		{
			texture.release();
		}

		public virtual unsafe ITexture GetTexture(Device device, RationalTime position, void* abortHandle)
		{
			// The texture is created on first use, or after a release, and reused until released
			// again.
			if (texture.op_LogicalNot())
			{
				ITexture t = device.CreateStaticTexture(image, info.FrameSize.AspectRatio);
				texture.reset(t);
			}

			// Position and abortHandle are not used; every call returns the same texture.
			return texture.GetTexture();
		}

	    [return: MarshalAs(UnmanagedType.U1)]
	    public virtual bool CanSetInline(IPump other)
        {
            // Only an equal pump can be replaced inline, so SetInline has nothing to copy.
            return Equals(other);
        }

        public virtual void SetInline(IPump other)
        {
        }

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool Equals(StaticImageTexturePump other)
        {
            // Bitmap does not override Equals, so this matches only the same Bitmap instance.
            return other != null && image.Equals(other.image);
        }

	    [return: MarshalAs(UnmanagedType.U1)]
		public override bool Equals(object obj)
	    {
		    return Equals(obj as StaticImageTexturePump);
	    }
	    public override int GetHashCode()
        {
            return image.GetHashCode();
        }

        public virtual void Load()
        {
        }

        /// <summary>
        /// Only the device texture is dropped. The bitmap stays so GetTexture can rebuild it.
        /// </summary>
        public virtual void Unload()
        {
            ReleaseDeviceResources();
        }

        public virtual unsafe void Seek(RationalTime position, void* abortHandle)
        {
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
	            // The texture goes first, and the image is disposed even if that throws.
	            try
	            {
		            texture.Dispose();
	            }
	            finally
	            {
		            image.Dispose();
	            }
            }
        }

	    public void Dispose()
	    {
		    Dispose(true);
		    System.GC.SuppressFinalize(this);
	    }
    }
}
