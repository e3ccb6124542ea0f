/*
 * A serializable wrapper around a GDI+ Bitmap. The Bitmap's memory is held in a private
 * BitmapStream that lives as long as the wrapper. Some constructors allocate a raw pixel buffer
 * and build the Bitmap directly on that memory. Others give encoded bytes from an array, a
 * caller's stream or serialized data to GDI+ to decode. Every constructor disposes the backing
 * stream if the Bitmap cannot be created. Serialization stores the image re-encoded as bytes. A
 * deep copy either copies the encoded bytes or redraws the pixels into a new 32-bit ARGB buffer.
 */
namespace Zaldaren.Drawing
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;
    using Zaldaren.Diagnostics.Instrumentation;
    using Zaldaren.Drawing.Imaging;
    using Zaldaren.IO;
    using Zaldaren.Runtime.InteropServices;
    using Zaldaren.Runtime.Serialization;

    [Serializable]
    public sealed class BitmapWrapper : ImageWrapper, BitmapWrapper.IBitmapWrapperTest
    {
        /// <summary>
        /// The key under which GetObjectDataCore writes the encoded bytes and the serialization
        /// constructor reads them back.
        /// </summary>
        private const string DataName = "Data";

        /// <summary>
        /// Holds the memory the wrapped Bitmap reads from: raw pixels behind its Scan0, or encoded
        /// data that GDI+ needs to keep open for the Bitmap's lifetime.
        /// </summary>
        [SerializationTestIgnore]
        private readonly BitmapStream backingStream;

        /// <summary>
        /// Copies any image wrapper by drawing it onto a fresh transparent 32bpp ARGB buffer of the
        /// same size, so the copy always has raw, non-encoded data.
        /// </summary>
        public BitmapWrapper(ImageWrapper imageWrapper)
            : this(imageWrapper.Width, imageWrapper.Height)
        {
            Instances.EventSources.BitmapWrapper.ConstructFromImageWrapper(imageWrapper.Width, imageWrapper.Height);
            using (var graphics = Graphics.FromImage(WrappedImage))
            {
                graphics.Clear(Color.Transparent);
                graphics.DrawImage((Image)imageWrapper, 0, 0, imageWrapper.Width, imageWrapper.Height);
            }
        }

        public BitmapWrapper(int width, int height)
            : this(width, height, PixelFormat.Format32bppArgb)
        {
            Instances.EventSources.BitmapWrapper.ConstructFromWidthAndHeight(width, height);
        }

        /// <summary>
        /// The stride is computed from the width and pixel format; passing null makes the private
        /// constructor allocate a buffer of stride × height bytes.
        /// </summary>
        public BitmapWrapper(int width, int height, PixelFormat pixelFormat)
            : this(width, height, ImageStrideCalculator.Calculate(width, pixelFormat), pixelFormat, null)
        {
            Instances.EventSources.BitmapWrapper.ConstructFromWidthHeightAndPixelFormat(width, height, (int)pixelFormat);
        }

        /// <summary>
        /// The bytes are copied into an owned native memory stream, which GDI+ then decodes from.
        /// </summary>
        public BitmapWrapper(byte[] encodedBitmapData)
        {
            Instances.EventSources.BitmapWrapper.ConstructFromByteArray(encodedBitmapData.Length);
            this.backingStream = new BitmapStream(encodedBitmapData);
            try
            {
                this.WrappedImage = new Bitmap(this.backingStream);
            }
            catch
            {
                // We have to do this as the wrapped Bitmap will never be instantiated, so it won't be disposed.
                this.backingStream.Dispose();
                throw;
            }
        }

        public BitmapWrapper(Stream stream, bool imageOwnsStream = false)
            : this(stream, false, imageOwnsStream)
        {
        }

        /// <summary>
        /// A non-seekable stream is copied into memory by BitmapStream; imageOwnsStream decides
        /// whether the caller's stream is disposed with the wrapper.
        /// </summary>
        public BitmapWrapper(Stream stream, bool useEmbeddedColorManagement, bool imageOwnsStream = false)
            : this(new BitmapStream(stream, imageOwnsStream), useEmbeddedColorManagement)
        {
            // Logs the length of the backing stream, which may be an in-memory copy of the
            // caller's stream.
            Instances.EventSources.BitmapWrapper.ConstructFromStream(this.backingStream.Length);
        }

        /// <summary>
        /// Rebuilds the image from the encoded bytes that GetObjectDataCore stored under DataName.
        /// </summary>
        private BitmapWrapper(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            var backingData = (byte[])info.GetValue(DataName, typeof(byte[]));
            Instances.EventSources.BitmapWrapper.ConstructFromSerializedData(backingData.Length);
            this.backingStream = new BitmapStream(backingData);
            try
            {
                this.WrappedImage = new Bitmap(this.backingStream);
            }
            catch
            {
                // We have to do this as the wrapped Bitmap will never be instantiated, so it won't be disposed.
                this.backingStream.Dispose();
                throw;
            }
        }

        /// <summary>
        /// decodedImageData is a filled buffer from FromHBitmap, or null to allocate a new one; a
        /// negative stride means the rows are stored bottom-up.
        /// </summary>
        private BitmapWrapper(int width, int height, int stride, PixelFormat pixelFormat, BitmapStream decodedImageData)
        {
            this.backingStream = decodedImageData ?? new BitmapStream(stride, height);
            try
            {
                this.WrappedImage = CreateScan0BackedBitmap(width, height, stride, pixelFormat, this.backingStream);
            }
            catch
            {
                // We have to do this as the wrapped Bitmap will never be instantiated, so it won't be disposed.
                this.backingStream.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Image.FromStream can decode to an image that is not a Bitmap; the inner catch disposes
        /// that image and the outer catch then disposes the stream.
        /// </summary>
        private BitmapWrapper(BitmapStream backingStream, bool useEmbeddedColorManagement)
        {
            this.backingStream = backingStream;
            try
            {
                var image = Image.FromStream(backingStream, useEmbeddedColorManagement);
                try
                {
                    this.WrappedImage = (Bitmap)image;
                }
                catch
                {
                    image.Dispose();
                    throw;
                }
            }
            catch
            {
                // We have to do this as the wrapped Bitmap will never be instantiated, so it won't be disposed.
                this.backingStream.Dispose();
                throw;
            }
        }

        /// <summary>
        /// These explicit members let tests inspect the backing stream's state without exposing it
        /// publicly.
        /// </summary>
        bool IBitmapWrapperTest.BackedByMemoryManager => this.backingStream.BackedByMemoryManager;

        bool IBitmapWrapperTest.DataIsEncoded => this.backingStream.DataIsEncoded;

        bool IBitmapWrapperTest.OwnsImageStream => this.backingStream.OwnsStream;

        bool IBitmapWrapperTest.StreamDisposed => this.backingStream.StreamDisposed;

        /// <summary>
        /// Every constructor assigns a Bitmap, so this cast holds for the life of the wrapper.
        /// </summary>
        private Bitmap WrappedBitmap => (Bitmap)this.WrappedImage;

        /// <summary>
        /// As with Bitmap.GetHbitmap, the caller owns the returned GDI handle and must delete it.
        /// </summary>
        public IntPtr GetHbitmap(Color background)
        {
            return this.WrappedBitmap.GetHbitmap(background);
        }

        public Color GetPixel(int x, int y)
        {
            return this.WrappedBitmap.GetPixel(x, y);
        }

        public void SetPixel(int x, int y, Color color)
        {
            this.WrappedBitmap.SetPixel(x, y, color);
        }

        /// <summary>
        /// Copies a GDI bitmap into a new wrapper with two GetDIBits calls. The first passes no
        /// bits buffer and only fills in the header, which gives the size and format. The second
        /// copies every scan line into a buffer sized from that header. Either call returning 0
        /// throws a Win32Exception.
        /// </summary>
        public static BitmapWrapper FromHBitmap(IntPtr hbitmap, IntPtr hdc)
        {
            Instances.EventSources.BitmapWrapper.FromHBitmap();
            var bitmapInfo = default(BITMAPINFO_FLAT);
            // GetDIBits reads biSize to learn which header layout it is filling, so it must be set
            // before the first call.
            bitmapInfo.bmiHeader_biSize = Marshal.SizeOf<BITMAPINFOHEADER>();
            var gdret = gdi32.GetDIBits(new HandleRef(null, hdc), new HandleRef(null, hbitmap), 0, 1, IntPtr.Zero, ref bitmapInfo, 0);

            if (gdret == 0)
            {
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
            }

            var stride = ImageStrideCalculator.Calculate(bitmapInfo.bmiHeader_biWidth, bitmapInfo.GetPixelFormat());
            // A positive biHeight marks a bottom-up DIB, so the stride is forced negative to make
            // later rows lie at lower addresses.
            if (bitmapInfo.bmiHeader_biHeight > 0)
            {
                stride = -Math.Abs(stride);
            }

            var decodedImageStream = new BitmapStream(stride, bitmapInfo.bmiHeader_biHeight);
            // The absolute height is the number of scan lines to copy, whichever direction the
            // rows run.
            gdret = gdi32.GetDIBits(new HandleRef(null, hdc), new HandleRef(null, hbitmap), 0, Math.Abs(bitmapInfo.bmiHeader_biHeight), decodedImageStream.StartAddress, ref bitmapInfo, 0);

            if (gdret == 0)
            {
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
            }

            // The height passed on is positive and the sign of the stride carries the row order;
            // CreateScan0BackedBitmap turns that into the right Scan0.
            return new BitmapWrapper(bitmapInfo.bmiHeader_biWidth, Math.Abs(bitmapInfo.bmiHeader_biHeight), stride, bitmapInfo.GetPixelFormat(), decodedImageStream);
        }

        internal static BitmapWrapper MakeFromStream(Stream encodedStream, bool useEmbeddedColorManagement, bool imageOwnsStream)
        {
            return new BitmapWrapper(encodedStream, useEmbeddedColorManagement, imageOwnsStream);
        }

        private static BitmapWrapper MakeFromBackingStream(BitmapStream backingStream, bool useEmbeddedColorManagement)
        {
            return new BitmapWrapper(backingStream, useEmbeddedColorManagement);
        }

        /// <summary>
        /// The base cleanup runs first, and only then is the backing memory released.
        /// </summary>
        protected override void Disposing()
        {
            base.Disposing();
            this.backingStream?.Dispose();
        }

        /// <summary>
        /// The image is re-encoded into a native memory stream and its bytes are stored, so a raw
        /// pixel buffer is serialized in encoded form.
        /// </summary>
        protected override void GetObjectDataCore(SerializationInfo info, StreamingContext context)
        {
            using (var stream = new NativeMemoryStream())
            {
                this.WrappedImage.EncodeToStream(stream);
                info.AddValue(DataName, stream.ToArray());
            }
        }

        /// <summary>
        /// Encoded data is copied byte for byte and decoded again with embedded colour management
        /// off. Raw buffers are redrawn through the ImageWrapper constructor, which makes the copy
        /// 32bpp ARGB.
        /// </summary>
        protected override ImageWrapper MakeDeepCopy()
        {
            using (Instances.EventSources.BitmapWrapper.Activities.DeepCopy())
            {
                return this.backingStream.DataIsEncoded ?
                    MakeFromBackingStream(BitmapStream.CopyFromEncodedStream(this.backingStream), false) :
                    new BitmapWrapper(this);
            }
        }

        private static Bitmap CreateScan0BackedBitmap(int width, int height, int stride, PixelFormat pixelFormat, BitmapStream validImageData)
        {
            // For a bottom-up buffer, Scan0 must point at the top image row, which is the last row
            // in memory. With stride −400 and height 3, Scan0 = start + 800, and GDI+ steps back
            // 400 bytes for each following row.
            var scan0 = stride > 0 ?
                validImageData.StartAddress :
                IntPtr.Subtract(validImageData.StartAddress, (height - 1) * stride);
            return new Bitmap(width, height, stride, pixelFormat, scan0);
        }

        /// <summary>
        /// A Stream that passes every read, write and seek to an inner stream. It also records
        /// whether the content is encoded image data or a raw pixel buffer, whether it owns the
        /// inner stream, and whether it has been disposed.
        /// </summary>
        private sealed class BitmapStream : Stream
        {
            private Stream actualStream;
            private readonly IntPtr processHeapPtr;

            public override bool CanRead => this.actualStream.CanRead;

            public override bool CanSeek => this.actualStream.CanSeek;

            public override bool CanWrite => this.actualStream.CanWrite;

            public override long Length => this.actualStream.Length;

            public override long Position
            {
                get => this.actualStream.Position;
                set => this.actualStream.Position = value;
            }

            public bool DataIsEncoded { get; }

            public IntPtr StartAddress
            {
                get
                {
                    // Only raw pixel buffers have an address to hand out; encoded data is read by
                    // GDI+ through the stream.
                    if (this.DataIsEncoded)
                    {
                        throw new InvalidOperationException("This stream is holding encoded image data that GDI+ is controlling.");
                    }

                    var nativeStream = this.actualStream as NativeMemoryStream;
                    if (nativeStream != null)
                    {
                        return (IntPtr)nativeStream;
                    }

                    return this.processHeapPtr;
                }
            }

            public bool BackedByMemoryManager => this.actualStream is NativeMemoryStream;

            public bool OwnsStream { get; }

            public bool StreamDisposed { get; private set; }

            /// <summary>
            /// Encoded bytes are copied into an owned native memory stream and flagged as encoded.
            /// </summary>
            public BitmapStream(byte[] encodedImageData)
                : this(CreateStreamTuple(encodedImageData), true, true)
            {
            }

            /// <summary>
            /// An owned raw pixel buffer, flagged as not encoded.
            /// </summary>
            public BitmapStream(int imageStride, int imageHeight)
                : this(CreateStreamTuple(imageStride, imageHeight), false, true)
            {
            }

            /// <summary>
            /// A caller's stream, always treated as encoded data, with ownership as the caller
            /// chooses.
            /// </summary>
            public BitmapStream(Stream actualStream, bool ownsActualStream)
                : this(actualStream, IntPtr.Zero, true, ownsActualStream)
            {
            }

            private BitmapStream((Stream actualStream, IntPtr pointer) actualStreamAndHeapPtr, bool dataIsEncoded, bool ownsStream)
                : this(actualStreamAndHeapPtr.actualStream, actualStreamAndHeapPtr.pointer, dataIsEncoded, ownsStream)
            {
            }

            /// <summary>
            /// A non-seekable inner stream is copied into a MemoryStream that this object then
            /// owns. The capacity comes from Length, or 0 when Length throws or does not fit an
            /// int. If the caller's stream was owned, it is disposed even when the copy fails.
            /// </summary>
            private BitmapStream(Stream actualStream, IntPtr processHeapPtr, bool dataIsEncoded, bool ownsStream)
            {
                using (CreateAllocationActivity(actualStream, dataIsEncoded))
                {
                    this.processHeapPtr = processHeapPtr;
                    this.DataIsEncoded = dataIsEncoded;
                    if (actualStream.CanSeek)
                    {
                        this.actualStream = actualStream;
                        this.OwnsStream = ownsStream;
                    }
                    else
                    {
                        var length = 0;
                        try
                        {
                            length = checked((int)actualStream.Length);
                        }
                        catch
                        {
                        }

                        try
                        {
                            var memStream = new MemoryStream(length);
                            actualStream.CopyTo(memStream);
                            this.actualStream = memStream;
                            this.OwnsStream = true;
                        }
                        finally
                        {
                            if (ownsStream)
                            {
                                actualStream.Dispose();
                            }
                        }
                    }

                    // The inner stream is rewound to 0 so that decoding starts at the beginning;
                    // this also resets the position of a seekable caller's stream.
                    this.actualStream.Position = 0;
                }
            }

            /// <summary>
            /// Copies the whole encoded content from offset 0 into a new owned native stream and
            /// restores the source's position after the copy. The new stream is disposed if any
            /// step before the return throws.
            /// </summary>
            public static BitmapStream CopyFromEncodedStream(Stream encodedStream)
            {
                var prevPosition = encodedStream.Position;
                encodedStream.Position = 0;
                var copiedStream = new NativeMemoryStream((uint)encodedStream.Length);
                var success = false;
                try
                {
                    encodedStream.CopyTo(copiedStream);
                    encodedStream.Position = prevPosition;
                    var ret = new BitmapStream(copiedStream, IntPtr.Zero, true, true);
                    success = true;
                    return ret;
                }
                finally
                {
                    if (!success)
                    {
                        copiedStream.Dispose();
                    }
                }
            }

            public override void Flush()
            {
                this.actualStream.Flush();
            }

            public override long Seek(long offset, SeekOrigin origin)
            {
                return this.actualStream.Seek(offset, origin);
            }

            public override void SetLength(long value)
            {
                this.actualStream.SetLength(value);
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                return this.actualStream.Read(buffer, offset, count);
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                this.actualStream.Write(buffer, offset, count);
            }

            protected override void Dispose(bool disposing)
            {
                // A stream that is not owned is left open for the caller; only the base class
                // cleanup runs.
                if (!this.OwnsStream)
                {
                    base.Dispose(disposing);
                    return;
                }

                using (Instances.EventSources.BitmapWrapper.Activities.FreeBuffer())
                {
                    this.StreamDisposed = true;
                    // The length is read before disposal because a disposed stream cannot report
                    // it.
                    var length = this.actualStream.Length;
                    this.actualStream.Dispose();
                    this.actualStream = null;
                    if (this.processHeapPtr != IntPtr.Zero)
                    {
                        Marshal.FreeHGlobal(this.processHeapPtr);
                        GC.RemoveMemoryPressure(length);
                    }
                }

                base.Dispose(disposing);
            }

            private static (Stream, IntPtr) CreateStreamTuple(byte[] encodedImageData)
            {
                var memoryBackedStream = new NativeMemoryStream((uint)encodedImageData.Length);
                memoryBackedStream.Write(encodedImageData, 0, encodedImageData.Length);
                memoryBackedStream.Position = 0;
                return (memoryBackedStream, IntPtr.Zero);
            }

            private static (Stream, IntPtr) CreateStreamTuple(int imageStride, int imageHeight)
            {
                // The absolute value covers negative, bottom-up strides: stride −400 with height 3
                // allocates 1200 bytes.
                return (new NativeMemoryStream((uint)Math.Abs(imageStride * imageHeight)), IntPtr.Zero);
            }

            /// <summary>
            /// Tags the allocation event with the kind of stream behind the buffer; the length is
            /// logged as 0 when Length throws.
            /// </summary>
            private static IActivity CreateAllocationActivity(Stream stream, bool dataIsEncoded)
            {
                var bufferType = stream is UnmanagedMemoryStream ? BufferType.ProcessHeap : stream is NativeMemoryStream ? BufferType.Pinned : BufferType.Managed;
                var len = 0L;
                try
                {
                    len = stream.Length;
                }
                catch
                {
                }

                return Instances.EventSources.BitmapWrapper.Activities.AllocateBuffer(len, (int)bufferType, dataIsEncoded);
            }

            private enum BufferType
            {
                Pinned,
                ProcessHeap,
                Managed,
            }
        }

        /// <summary>
        /// Read-only views of the backing stream's state, reached through the explicit members
        /// above.
        /// </summary>
        internal interface IBitmapWrapperTest
        {
            bool BackedByMemoryManager
            {
                get;
            }

            bool DataIsEncoded
            {
                get;
            }

            bool OwnsImageStream
            {
                get;
            }

            bool StreamDisposed
            {
                get;
            }
        }
    }
}
