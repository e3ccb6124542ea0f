/*
 * Wraps a System.Drawing Image behind an abstract base whose subclasses set WrappedImage and
 * supply serialization data and deep copies. Every public member other than Dispose first calls
 * ThrowIfDisposed, then forwards to the wrapped image or to the hooks GetObjectDataCore and
 * MakeDeepCopy. Dispose runs the virtual Disposing hook once, which by default disposes the image
 * and clears it, so any later call throws ObjectDisposedException.
 */
namespace Zaldaren.Drawing
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Runtime.Serialization;
    [Serializable]
    [ImmutableObject(true)]
    public abstract class ImageWrapper : MarshalByRefObject, ISerializable, IDisposable
    {
        /// <summary>
        /// Set only after Disposing returns, so if that hook throws, the instance stays usable and
        /// a later Dispose runs the hook again.
        /// </summary>
        private bool disposed;

        public int Width
        {
            get
            {
                ThrowIfDisposed();
                return WrappedImage.Width;
            }
        }

        public int Height
        {
            get
            {
                ThrowIfDisposed();
                return WrappedImage.Height;
            }
        }

        public Size Size
        {
            get
            {
                ThrowIfDisposed();
                return WrappedImage.Size;
            }
        }

        public PixelFormat PixelFormat
        {
            get
            {
                ThrowIfDisposed();
                return WrappedImage.PixelFormat;
            }
        }

        protected Image WrappedImage { get; set; }

#nullable disable
        protected ImageWrapper()
        {
        }

        /// <summary>
        /// Reads nothing from info; any state GetObjectDataCore wrote has to be read back by the
        /// subclass constructor that chains here.
        /// </summary>
        protected ImageWrapper(SerializationInfo info, StreamingContext context)
        {
        }
#nullable restore

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }

            Disposing();
            disposed = true;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            ThrowIfDisposed();
            GetObjectDataCore(info, context);
        }

        public ImageWrapper DeepCopy()
        {
            ThrowIfDisposed();
            return MakeDeepCopy();
        }

        public void Save(string fileName)
        {
            ThrowIfDisposed();
            WrappedImage.Save(fileName);
        }

        public RectangleF GetBounds(ref GraphicsUnit pageUnit)
        {
            ThrowIfDisposed();
            return WrappedImage.GetBounds(ref pageUnit);
        }

        /// <summary>
        /// A plain cast, so it throws InvalidCastException when the wrapped image is some other
        /// Image type.
        /// </summary>
        public static explicit operator Bitmap(ImageWrapper bitmapWrapper)
        {
            bitmapWrapper.ThrowIfDisposed();
            return (Bitmap)bitmapWrapper.WrappedImage;
        }

        /// <summary>
        /// Returns the wrapped instance itself, so the Image handed out is disposed along with this
        /// wrapper.
        /// </summary>
        public static implicit operator Image(ImageWrapper imageWrapper)
        {
            imageWrapper.ThrowIfDisposed();
            return imageWrapper.WrappedImage;
        }

#nullable disable
        protected virtual void Disposing()
        {
            WrappedImage.Dispose();
            WrappedImage = null;
        }
#nullable restore

        protected void ThrowIfDisposed()
        {
            if (disposed)
            {
                throw new ObjectDisposedException("The instance has already been disposed");
            }
        }

        protected abstract void GetObjectDataCore(SerializationInfo info, StreamingContext context);

        protected abstract ImageWrapper MakeDeepCopy();
    }
}
