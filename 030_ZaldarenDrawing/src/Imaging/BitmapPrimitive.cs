/*
 * Wraps a 32-bit, four-bytes-per-pixel image buffer in blue, green, red, alpha byte order and runs
 * image operations on it through the Intel Performance Primitives (IPP) wrappers. The memory is
 * either allocated and freed by the instance, or borrowed through a raw pointer that the caller
 * keeps alive. Instances are built by a private constructor that checks the Roi size, followed by
 * a buffer allocation and, for GDI+ sources, a copy with optional alpha premultiplication. Resize,
 * rotate, blend and copy clip their rectangles first, then turn pixel coordinates into byte
 * offsets with rows packed at Width times four bytes. Serialization stores the Roi, the IPP
 * version string and a PNG encoding of the pixels.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.Serialization;
using Zaldaren.Diagnostics.Instrumentation;
using Zaldaren.Drawing.IntelPrimitives;
using Zaldaren.Drawing.IntelPrimitives.Interop;
using Zaldaren.IO;
using Zaldaren.MemoryManagement.Platform;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Runtime.Serialization;
using PixelFormatG = System.Drawing.Imaging.PixelFormat;

namespace Zaldaren.Drawing.Imaging;

/// <summary>
///     Represents a bitmap of either privately allocated memory or borrowed memory
/// </summary>
[Serializable]
public sealed class BitmapPrimitive : DisposableBase, ICloneable, ISerializable
{
    /// <summary>
    /// Bytes per pixel. Stride and every pointer offset multiply by it, so rows have no padding: a
    /// 100-pixel row is 400 bytes.
    /// </summary>
    private const int ColorDepth = 4;
    /// <summary>
    /// Borrowed memory, set only through the Buffer setter in FromBits; Dispose never frees it.
    /// </summary>
    private IntPtr externallyOwnedBuffer;
    /// <summary>
    /// Memory owned by this instance; null until AllocateBuffer runs and again after FreeBuffer
    /// disposes it.
    /// </summary>
    private MemoryAllocation? privatelyOwnedBuffer;

    /// <summary>
    ///     Returns the size of the bitmap
    /// </summary>
    public Rectangle Roi { get; }

    /// <summary>
    ///     Returns a pointer to the allocated buffer
    /// </summary>
    public IntPtr Buffer
    {
        // The owned allocation wins when present; otherwise the borrowed pointer is returned,
        // which is IntPtr.Zero for an instance from the parameterless constructor.
        get => privatelyOwnedBuffer?.RawPtr ?? externallyOwnedBuffer;
        // Writes only the borrowed pointer, so assigning it never touches or replaces an owned
        // allocation.
        private set => externallyOwnedBuffer = value;
    }

    /// <summary>
    ///     The length in bytes of one row of pixel data in the bitmap
    /// </summary>
    public int Stride => Roi.Width * ColorDepth;

    /// <summary>
    ///     Returns the size of the bitmap as an <see cref="IppiSize" />
    /// </summary>
    public IppiSize RoiSize => new(Roi.Width, Roi.Height);

    /// <summary>
    ///     Returns the bounds of the bitmap as an <see cref="IppiRect" />
    /// </summary>
    public IppiRect IppiRectRoi => new(Roi.X, Roi.Y, Roi.Width, Roi.Height);

    /// <summary>
    /// Total byte count for packed rows, e.g. 100 x 50 pixels gives 400 * 50 = 20000 bytes;
    /// ValidateRoi checks the same width, height and depth product for overflow.
    /// </summary>
    private int BufferSize => Stride * RoiSize.height;

    /// <summary>
    ///     Returns the version of the IPP library being used
    /// </summary>
    public string IppVersion { get; } = IntelPerformancePrimitives.Version;

    /// <summary>
    /// Only records the bounds; allocating or attaching memory is left to the calling factory
    /// method.
    /// </summary>
    private BitmapPrimitive(Rectangle roi)
    {
        ValidateRoi(roi);

        Roi = roi;
    }

    /// <summary>
    /// Rejects bounds whose byte count would not fit in an int, so BufferSize and Stride stay
    /// representable.
    /// </summary>
    private static void ValidateRoi(Rectangle roi)
    {
        try
        {
            checked
            {
                // The checked product is computed only for its overflow check; e.g. 40000 x 40000
                // x 4 exceeds int.MaxValue, throws OverflowException and becomes
                // ArgumentOutOfRangeException.
                _ = roi.Width * roi.Height * ColorDepth;
            }
        }
        catch (OverflowException)
        {
            throw new ArgumentOutOfRangeException($"{nameof(roi)} would exceed maximum buffer size");
        }
    }

    /// <summary>
    ///     Deserializes a stream into a <see cref="BitmapPrimitive" />
    /// </summary>
    public static BitmapPrimitive? FromBitmapStream(Func<Stream> bitmapStreamFunc)
    {
        using Stream stream = bitmapStreamFunc();
        // The stream returned by the delegate is disposed as soon as decoding finishes, whether or
        // not decoding succeeds.
        return FromBitmapStream(stream);
    }

    /// <summary>
    ///     Deserializes a stream into a <see cref="BitmapPrimitive" />
    /// </summary>
    public static BitmapPrimitive? FromBitmapStream(Stream stream)
    {
        // A null stream gives a null result instead of an exception.
        if (stream is null)
        {
            return null;
        }

        using Image image = Image.FromStream(stream);

        // FromBitmap copies the pixels into owned memory, so the decoded image can be disposed
        // when this method returns.
        return FromBitmap((Bitmap)image);
    }

    /// <summary>
    ///     Converts a <see cref="Bitmap" /> into a <see cref="BitmapPrimitive" />
    /// </summary>
    public static BitmapPrimitive FromBitmap(Bitmap bitmap)
    {
        // Uses the whole bitmap, starting at its top-left corner.
        return FromBitmap(bitmap, new(0, 0, bitmap.Width, bitmap.Height));
    }

    /// <summary>
    ///     Converts a <see cref="Bitmap" /> into a <see cref="BitmapPrimitive" />
    /// </summary>
    public static BitmapPrimitive FromBitmap(Bitmap bitmap, Rectangle srcRect, bool premultiply = true)
    {
        // srcRect becomes the new Roi, keeping its location; AllocateBuffer later locks exactly
        // that region of the GDI+ bitmap.
        BitmapPrimitive bmp = new(srcRect);

        // GDI+ ARGB pixels are straight alpha; with premultiply true they are converted to
        // premultiplied form, which Blend's default alpha type expects.
        bmp.AllocateBuffer(bitmap, premultiply);

        return bmp;
    }

    /// <summary>
    ///     Creates a new buffer of the specified size, with uninitialized values
    /// </summary>
    /// <param name="roi">The bounds of the new <see cref="BitmapPrimitive" /></param>
    public static BitmapPrimitive FromRoi(Rectangle roi)
    {
        // The buffer content is left as allocated; callers that need defined pixels call Clear
        // afterwards, as Resize does.
        BitmapPrimitive bmp = new(roi);

        bmp.AllocateBuffer();

        return bmp;
    }

    /// <summary>
    ///     Creates a new <see cref="BitmapPrimitive" /> from a managed buffer, borrows the memory.
    ///     You must ensure that the memory outlives the <see cref="BitmapPrimitive" /> instance when this overload is called
    /// </summary>
    public static BitmapPrimitive FromBits(IntPtr bits, Rectangle roi)
    {
        // Only the pointer is kept; the memory must hold at least Roi.Width * 4 * Roi.Height bytes
        // with packed rows, and Dispose leaves it alone.
        BitmapPrimitive bmp = new(roi) { Buffer = bits };

        return bmp;
    }

    /// <summary>
    ///     Create a dummy <see cref="BitmapPrimitive" />
    /// </summary>
    public BitmapPrimitive()
    {
    }

    /// <summary>
    /// Reads back what GetObjectData wrote: the Roi, an optional version string that defaults to
    /// empty, and the PNG bytes under the Buffer key.
    /// </summary>
    private BitmapPrimitive(SerializationInfo info, StreamingContext context)
    {
        // Roi is restored first because the size check and AllocateBuffer both depend on it.
        Roi = (Rectangle)Serialization.GetValue(info, nameof(Roi), typeof(Rectangle));
        IppVersion = Serialization.TryGetString(info, nameof(IppVersion), string.Empty);

        byte[] pngStream = (byte[])Serialization.GetValue(info, nameof(Buffer), typeof(byte[]));

        using NativeMemoryStream ms = new(pngStream, true);
        using Image image = Image.FromStream(ms);

        // A PNG whose dimensions differ from the stored Roi is rejected before any memory is
        // allocated.
        if (image.Size != Roi.Size)
        {
            throw new SerializationException($"Size of deserialized image ({image.Size}) does not match expected image size ({Roi.Size})");
        }

        // The stored pixels are already premultiplied, so they are copied without premultiplying.
        AllocateBuffer((Bitmap)image, premultiply: false);
    }

    /// <summary>
    /// Frees only owned memory; a borrowed buffer stays valid for its owner.
    /// </summary>
    protected override void DisposeManagedResources() => FreeBuffer();

    /// <summary>
    /// Nothing unmanaged is held directly; native memory lives in the MemoryAllocation released by
    /// FreeBuffer.
    /// </summary>
    protected override void DisposeUnmanagedResources()
    {
    }

    /// <summary>
    /// Encodes the pixels by resizing to the same size into a GDI+ bitmap and saving it as PNG; the
    /// premultiplied bytes are written as they are, which is why the deserializing constructor
    /// skips premultiplication.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue(nameof(Roi), Roi);
        info.AddValue(nameof(IppVersion), IppVersion);

        using Bitmap b = ResizeToBitmap(Roi.Size);
        using NativeMemoryStream stream = new();

        // The PNG encoding is lossless, so the byte values round-trip unchanged.
        b.Save(stream, ImageFormat.Png);

        // Stored under the Buffer key, which the deserializing constructor reads back as a byte
        // array.
        info.AddValue(nameof(Buffer), stream.ToArray());
    }

    /// <summary>
    ///     Performs an in-place flip of the image
    /// </summary>
    /// <param name="axis">The axis to flip</param>
    public void Mirror(IppiAxis axis)
    {
        unsafe
        {
            // Flips all four channels in place over the whole Roi; RotateAt uses ippAxsBoth for
            // its 180-degree case.
            IntelPerformancePrimitives.ippiMirror_8u_C4IR((byte*)Buffer, Stride, RoiSize, axis);
        }
    }

    /// <summary>
    ///     Fills the entire buffer with 0's
    /// </summary>
    public void Clear() => Clear(Color.FromArgb(0));

    /// <summary>
    ///     Fills the entire buffer with the specified color
    /// </summary>
    public void Clear(Color color)
    {
        unsafe
        {
            // Bytes are laid out in buffer order, blue first; Clear() passes FromArgb(0), so every
            // byte becomes zero, giving transparent black.
            byte* pColor = stackalloc byte[4] { color.B, color.G, color.R, color.A };

            // The C4 variant writes all four channels, alpha included.
            IntelPerformancePrimitives.ippiSet_8u_C4R(pColor, (byte*)Buffer, Stride, RoiSize);
        }
    }

    /// <summary>
    ///     Resizes the image to a new buffer
    /// </summary>
    /// <param name="newSize">The new dimensions of the image</param>
    public BitmapPrimitive Resize(Size newSize) => Resize(newSize, Roi);

    /// <summary>
    ///     Resizes the image to a new buffer, using a portion of the source image
    /// </summary>
    /// <param name="newSize">The new dimensions of the image</param>
    /// <param name="srcRoi">The portion of the source image to resize</param>
    public BitmapPrimitive Resize(Size newSize, RectangleF srcRoi)
    {
        // The result always starts at the origin, whatever the location of srcRoi.
        BitmapPrimitive bmp = new(new(Point.Empty, newSize));

        bmp.AllocateBuffer();
        // Cleared so any pixel the resize does not write, and the whole image when ResizeCore
        // returns early for a zero dimension, is transparent black.
        bmp.Clear();
        ResizeCore(newSize, srcRoi, bmp);

        return bmp;
    }

    /// <summary>
    ///     Resizes the image to a <see cref="Bitmap" />
    /// </summary>
    /// <param name="newSize">The new dimensions of the image</param>
    /// <returns></returns>
    public Bitmap ResizeToBitmap(Size newSize)
    {
        // A new GDI+ bitmap of this size is 32-bit ARGB, matching the byte layout locked below.
        Bitmap bmp = new(newSize.Width, newSize.Height);

        // Tracks whether the bitmap is handed to the caller; on any exception the finally block
        // disposes it so no GDI+ handle leaks.
        bool success = false;

        try
        {
            Rectangle rect = new(Point.Empty, newSize);
            // The locked bits are wrapped with FromBits, so the resize writes straight into the
            // bitmap's memory without an intermediate buffer.
            BitmapData data = bmp.LockBits(rect, ImageLockMode.ReadWrite, PixelFormatG.Format32bppArgb);

            try
            {
                using BitmapPrimitive ip = FromBits(data.Scan0, rect);

                // The whole Roi is scaled to newSize; the temporary wrapper is disposed at the end
                // of this block without freeing the borrowed bits.
                ResizeCore(newSize, Roi, ip);
            }
            finally
            {
                // Unlocking in finally commits the written pixels and releases the lock even when
                // the resize throws.
                bmp.UnlockBits(data);
            }

            success = true;

            return bmp;
        }
        finally
        {
            if (!success)
            {
                bmp.Dispose();
            }
        }
    }

    /// <summary>
    ///     Converts the current buffer into a <see cref="Bitmap" />
    /// </summary>
    public Bitmap ToBitmap()
    {
        // Same lock, wrap and unlock pattern as ResizeToBitmap, with a straight copy instead of a
        // resize.
        Bitmap b = new(Roi.Width, Roi.Height);

        bool success = false;

        try
        {
            Rectangle rect = new(Point.Empty, Roi.Size);
            BitmapData data = b.LockBits(rect, ImageLockMode.ReadWrite, PixelFormatG.Format32bppArgb);

            try
            {
                using BitmapPrimitive ip = FromBits(data.Scan0, rect);

                // Copies the whole Roi into the locked bits; the bytes stay premultiplied.
                Copy(ip, rect, Roi);
            }
            finally
            {
                b.UnlockBits(data);
            }

            success = true;

            return b;
        }
        finally
        {
            if (!success)
            {
                b.Dispose();
            }
        }
    }

    /// <summary>
    /// Picks the interpolation from the scale and source size. Because &amp;&amp; binds tighter
    /// than ||, super-sampling is tried when both scales are under 0.5 or the source is narrower or
    /// shorter than 4 pixels, and only if it is a pure downscale. Examples: 400x300 to 100x75 gives
    /// super-sampling; 400x300 to 300x200 gives cubic; 3x3 to 10x10 gives linear; 1x1 to 5x5 gives
    /// nearest.
    /// </summary>
    private void ResizeCore(Size newSize, RectangleF srcRoi, BitmapPrimitive destination)
    {
        // A zero width or height leaves the destination untouched.
        if (newSize.Width == 0 || newSize.Height == 0)
        {
            return;
        }

        // Dividing an int by a float gives float division, e.g. 100 / 400f = 0.25.
        float widthScale = newSize.Width / srcRoi.Width;
        float heightScale = newSize.Height / srcRoi.Height;

        if (widthScale < .5f && heightScale < .5f || srcRoi.Width < 4 || srcRoi.Height < 4)
        {
            // Super-sampling is only used when the destination is no larger than the source in
            // either dimension.
            if (srcRoi.Width >= newSize.Width && srcRoi.Height >= newSize.Height)
            {
                ResizeSuperSample(newSize, srcRoi, destination);
                return;
            }
        }

        // Cubic needs at least 4 source pixels in each direction, linear at least 2; anything
        // smaller falls through to nearest.
        if (srcRoi.Width >= 4 && srcRoi.Height >= 4)
        {
            ResizeCubic(newSize, srcRoi, destination);
            return;
        }

        if (srcRoi.Width >= 2 && srcRoi.Height >= 2)
        {
            ResizeLinear(newSize, srcRoi, destination);
            return;
        }

        ResizeNearest(newSize, srcRoi, destination);
    }

    private void ResizeNearest(Size newSize, RectangleF sourceRoi, BitmapPrimitive destination)
    {
        // The fractional source area is clipped to Roi, rounded to whole pixels and clipped again,
        // since rounding can move edges; only pixels inside this bitmap are read.
        Rectangle roundedSourceRoi = Rectangle.Intersect(Rectangle.Round(RectangleF.Intersect(sourceRoi, Roi)), Roi);
        IppiSize size = new(roundedSourceRoi.Width, roundedSourceRoi.Height);
        IppiSize size2 = new(newSize.Width, newSize.Height);
        // Checked before any IPP memory is allocated, so a too-small destination fails early with
        // diagnostic data.
        ValidateResizeDestination(roundedSourceRoi, newSize, destination);
        int pSpecSize = 0;
        int pInitBufferSize = 0;
        // Two-phase IPP setup: query the spec size, allocate and initialise the spec, then query
        // and allocate the work buffer sized for the destination.
        IntelPerformancePrimitives
            .ippiResizeGetSize_8u(size, size2, IppiInterpolationType.ippNearest, 0u, ref pSpecSize, ref pInitBufferSize)
            .ThrowOnFailure();
        using MemoryAllocation allocation = new(pSpecSize);
        // Each allocation must match the size IPP asked for exactly, or an exception carrying the
        // resize details is thrown.
        ValidateResizeAllocation(allocation, pSpecSize, roundedSourceRoi, newSize, destination);
        IntelPerformancePrimitives.ippiResizeNearestInit_8u(size, size2, allocation).ThrowOnFailure();
        int pBufferSize = 0;
        // The 4u argument is the channel count, the same as ColorDepth.
        IntelPerformancePrimitives.ippiResizeGetBufferSize_8u(allocation, size2, 4u, ref pBufferSize).ThrowOnFailure();
        using MemoryAllocation allocation2 = new(pBufferSize);
        ValidateResizeAllocation(allocation2, pBufferSize, roundedSourceRoi, newSize, destination);
        // Output is written from the destination's first pixel; destination.Stride tells IPP how
        // far apart its rows are.
        IppiPoint destStartPixel = new(0, 0);

        // The source pointer starts at the clipped area's top-left and steps by this bitmap's
        // Stride; the source size is already held in the initialised spec.
        IntelPerformancePrimitives
            .ippiResizeNearest_8u_C4R(
                GetStartingPointerFromRoi(roundedSourceRoi),
                Stride,
                destination.Buffer,
                destination.Stride,
                destStartPixel,
                size2,
                allocation,
                allocation2)
            .ThrowOnFailure();
    }

    private void ResizeLinear(Size newSize, RectangleF sourceRoi, BitmapPrimitive destination)
    {
        // Same clip-and-round step as ResizeNearest.
        Rectangle roundedSourceRoi = Rectangle.Intersect(Rectangle.Round(RectangleF.Intersect(sourceRoi, Roi)), Roi);
        IppiSize size = new(roundedSourceRoi.Width, roundedSourceRoi.Height);
        IppiSize size2 = new(newSize.Width, newSize.Height);
        // Destination size is checked against its buffer before IPP setup.
        ValidateResizeDestination(roundedSourceRoi, newSize, destination);
        int pSpecSize = 0;
        int pInitBufferSize = 0;
        // Linear setup follows the same query, allocate, init and work-buffer sequence as nearest.
        IntelPerformancePrimitives
            .ippiResizeGetSize_8u(size, size2, IppiInterpolationType.ippLinear, 0u, ref pSpecSize, ref pInitBufferSize)
            .ThrowOnFailure();
        using MemoryAllocation allocation = new(pSpecSize);
        ValidateResizeAllocation(allocation, pSpecSize, roundedSourceRoi, newSize, destination);
        // Linear init needs only the spec; the init buffer size returned above is unused here.
        IntelPerformancePrimitives.ippiResizeLinearInit_8u(size, size2, allocation).ThrowOnFailure();
        int pBufferSize = 0;
        IntelPerformancePrimitives.ippiResizeGetBufferSize_8u(allocation, size2, 4u, ref pBufferSize).ThrowOnFailure();
        using MemoryAllocation allocation2 = new(pBufferSize);
        ValidateResizeAllocation(allocation2, pBufferSize, roundedSourceRoi, newSize, destination);
        // Replicated borders need no border value, so a zero pointer is passed.
        IntPtr border = IntPtr.Zero;
        IppiPoint destStartPixel = new(0, 0);

        // ippBorderRepl repeats edge pixels when the filter reaches past the source edge.
        IntelPerformancePrimitives
            .ippiResizeLinear_8u_C4R(
                GetStartingPointerFromRoi(roundedSourceRoi),
                Stride,
                destination.Buffer,
                destination.Stride,
                destStartPixel,
                size2,
                IppiBorderType.ippBorderRepl,
                border,
                allocation,
                allocation2)
            .ThrowOnFailure();
    }

    private void ResizeCubic(Size newSize, RectangleF sourceRoi, BitmapPrimitive destination)
    {
        // Same clip-and-round step as the other resize paths.
        Rectangle roundedSourceRoi = Rectangle.Intersect(Rectangle.Round(RectangleF.Intersect(sourceRoi, Roi)), Roi);
        IppiSize size = new(roundedSourceRoi.Width, roundedSourceRoi.Height);
        IppiSize size2 = new(newSize.Width, newSize.Height);
        ValidateResizeDestination(roundedSourceRoi, newSize, destination);
        int pSpecSize = 0;
        int pInitBufferSize = 0;
        int pBufferSize = 0;
        // Cubic is the one resize path whose init step also needs the init buffer, so both sizes
        // are allocated.
        IntelPerformancePrimitives.ippiResizeGetSize_8u(size, size2, IppiInterpolationType.ippCubic, 0u, ref pSpecSize, ref pInitBufferSize).ThrowOnFailure();
        using MemoryAllocation allocation = new(pSpecSize);
        using MemoryAllocation allocation2 = new(pInitBufferSize);
        ValidateResizeAllocation(allocation, pSpecSize, roundedSourceRoi, newSize, destination);
        // Both the spec and the init buffer must match their requested sizes exactly.
        ValidateResizeAllocation(allocation2, pInitBufferSize, roundedSourceRoi, newSize, destination);
        float pValue = 0f;
        // The two values passed to the cubic init are the filter's B and C parameters; B 0 with C
        // 0.5 is the Catmull-Rom spline.
        float nearFactor = .5f;

        IntelPerformancePrimitives
            .ippiResizeCubicInit_8u(size, size2, ref pValue, ref nearFactor, allocation, allocation2)
            .ThrowOnFailure();

        // The work buffer size can only be queried once the spec is initialised.
        IntelPerformancePrimitives
            .ippiResizeGetBufferSize_8u(allocation, size2, 4u, ref pBufferSize)
            .ThrowOnFailure();

        using MemoryAllocation allocation3 = new(pBufferSize);
        // The work buffer is checked like the other allocations.
        ValidateResizeAllocation(allocation3, pBufferSize, roundedSourceRoi, newSize, destination);

        IntPtr border = IntPtr.Zero;
        IppiPoint destStartPixel = new(0, 0);

        // Edge pixels are replicated; the work buffer is allocation3, not the init buffer.
        IntelPerformancePrimitives
            .ippiResizeCubic_8u_C4R(
                GetStartingPointerFromRoi(roundedSourceRoi),
                Stride,
                destination.Buffer,
                destination.Stride,
                destStartPixel,
                size2,
                IppiBorderType.ippBorderRepl,
                border,
                allocation,
                allocation3)
            .ThrowOnFailure();
    }

    /// <summary>
    /// Used only for downscaling, as ResizeCore checks the source is at least as large as the
    /// destination in both dimensions.
    /// </summary>
    private void ResizeSuperSample(Size newSize, RectangleF sourceRoi, BitmapPrimitive destination)
    {
        IppiSize dstSize = new(newSize.Width, newSize.Height);
        // Clips and rounds the source area the same way as the other resize paths.
        Rectangle roundedSourceRoi = Rectangle.Intersect(Rectangle.Round(RectangleF.Intersect(sourceRoi, Roi)), Roi);
        IppiSize srcSize = new(roundedSourceRoi.Width, roundedSourceRoi.Height);
        ValidateResizeDestination(roundedSourceRoi, newSize, destination);
        int pSpecSize = 0;
        int pInitBufferSize = 0;
        int pBufferSize = 0;
        // Super-sampling setup: spec size, spec init, then work buffer, as for nearest.
        IntelPerformancePrimitives.ippiResizeGetSize_8u(srcSize, dstSize, IppiInterpolationType.ippSuper, 0u, ref pSpecSize, ref pInitBufferSize).ThrowOnFailure();
        using MemoryAllocation allocation = new(pSpecSize);
        ValidateResizeAllocation(allocation, pSpecSize, roundedSourceRoi, newSize, destination);
        IntelPerformancePrimitives.ippiResizeSuperInit_8u(srcSize, dstSize, allocation).ThrowOnFailure();

        IntelPerformancePrimitives
            .ippiResizeGetBufferSize_8u(allocation, dstSize, 4u, ref pBufferSize)
            .ThrowOnFailure();

        using MemoryAllocation allocation2 = new(pBufferSize);
        ValidateResizeAllocation(allocation2, pBufferSize, roundedSourceRoi, newSize, destination);
        // As elsewhere, output starts at the destination's top-left.
        IppiPoint destStartPixel = new(0, 0);

        // Reads from the clipped area's top-left with this bitmap's Stride.
        IntelPerformancePrimitives
            .ippiResizeSuper_8u_C4R(
                GetStartingPointerFromRoi(roundedSourceRoi),
                Stride,
                destination.Buffer,
                destination.Stride,
                destStartPixel,
                dstSize,
                allocation,
                allocation2)
            .ThrowOnFailure();
    }

    /// <summary>
    /// Throws InvalidOperationException with diagnostic data when the destination cannot hold
    /// destinationSize at its stride.
    /// </summary>
    private void ValidateResizeDestination(Rectangle sourceRoi, Size destinationSize, BitmapPrimitive destination)
    {
        long destinationBufferSize = destination.GetBufferSize();

        // The last row needs only its own pixels, not a full stride; e.g. a 100x50 destination
        // with stride 400 needs 49 * 400 + 400 = 20000 bytes. The long casts keep the product from
        // overflowing.
        long requiredDestinationBufferSize =
            (long)(destinationSize.Height - 1) * destination.Stride +
            (long)destinationSize.Width * ColorDepth;

        if (requiredDestinationBufferSize <= destinationBufferSize)
        {
            return;
        }

        InvalidOperationException exception = new("Destination buffer is too small for the resize operation.");
        AddResizeData(exception, sourceRoi, destinationSize, destination);
        exception.Data["RequiredDestinationBufferSize"] = requiredDestinationBufferSize;
        throw exception;
    }

    /// <summary>
    /// Compares the allocation against the size IPP requested and throws with diagnostic data on
    /// mismatch.
    /// </summary>
    private void ValidateResizeAllocation(
        MemoryAllocation allocation,
        int requestedSize,
        Rectangle sourceRoi,
        Size destinationSize,
        BitmapPrimitive destination)
    {
        // Both sides are widened to ulong; a negative requested size becomes a huge value and so
        // never matches.
        if ((ulong)allocation.Size == (ulong)requestedSize)
        {
            return;
        }

        InvalidOperationException exception = new("IPP buffer allocation size does not match the requested size.");
        AddResizeData(exception, sourceRoi, destinationSize, destination);
        exception.Data["RequestedAllocationSize"] = requestedSize;
        exception.Data["ActualAllocationSize"] = allocation.Size;
        throw exception;
    }

    /// <summary>
    /// Adds sizes and strides of both bitmaps to Exception.Data so a failed resize can be diagnosed
    /// from the exception alone.
    /// </summary>
    private void AddResizeData(Exception exception, Rectangle sourceRoi, Size destinationSize, BitmapPrimitive destination)
    {
        exception.Data["SourceRoi"] = sourceRoi;
        exception.Data["DestinationSize"] = destinationSize;
        exception.Data["SourceStride"] = Stride;
        exception.Data["DestinationStride"] = destination.Stride;
        exception.Data["SourceBufferSize"] = GetBufferSize();
        exception.Data["DestinationBufferSize"] = destination.GetBufferSize();
    }

    /// <summary>
    /// Owned memory reports its real allocation size; borrowed memory can only be sized from the
    /// Roi.
    /// </summary>
    private long GetBufferSize() => privatelyOwnedBuffer?.Size ?? (uint)BufferSize;

    /// <summary>
    ///     Resizes the image to fit within a smaller bounding size
    /// </summary>
    /// <param name="maxSize">The maximum heigth or width</param>
    public Bitmap ShrinkToBitmap(Size maxSize)
    {
        // The size returned by DrawingHelper.ShrinkRectangleToFit for the maxSize box and Roi is
        // converted with ToSize, which truncates fractions.
        return ResizeToBitmap(DrawingHelper.ShrinkRectangleToFit(new RectangleF(0, 0, maxSize.Width, maxSize.Height), Roi).Size.ToSize());
    }

    /// <summary>
    ///     Rotates the current buffer around the current <see cref="RoiSize" />
    /// </summary>
    /// <param name="angle">The angle in degrees to rotate the image in a clockwise manner</param>
    public BitmapPrimitive Rotate(double angle) => RotateAt(angle, new(RoiSize.width / 2f, RoiSize.height / 2f));

    /// <summary>
    ///     Rotates the current buffer around an arbitrary point
    /// </summary>
    /// <param name="angle">The angle in degrees to rotate the image in a clockwise manner</param>
    /// <param name="point">The point to rotate the image around</param>
    public BitmapPrimitive RotateAt(double angle, PointF point)
    {
        // double.Epsilon is the smallest positive double, so only exact multiples of 360 (0, 360,
        // -720) or an empty Roi take this copy path.
        if (Math.Abs(angle % 360) < double.Epsilon || RoiSize.width == 0 || RoiSize.height == 0)
        {
            // The result is always a new owned instance, even when no rotation happens; the caller
            // disposes it.
            BitmapPrimitive xClone = FromRoi(Roi);

            try
            {
                // If the copy fails, the clone is disposed before rethrowing so its memory is not
                // leaked.
                Copy(xClone, xClone.Roi, Roi);

                return xClone;
            }
            catch (Exception)
            {
                xClone.Dispose();
                throw;
            }
        }

        // Reached for 180, 540, -180 and the like; flipping both axes gives a half turn about the
        // centre, and point is not used on this path.
        if (Math.Abs(angle % 180) < double.Epsilon)
        {
            // 180 degrees is a flip
            return Mirror(this, IppiAxis.ippAxsBoth);
        }

        // Bitmaps one pixel wide or tall are first scaled up to at least 2 in each dimension, e.g.
        // 1x10 becomes 2x10; the temporary is disposed after the recursive call returns its own
        // new instance.
        if (RoiSize.height <= 1 || RoiSize.width <= 1)
        {
            using BitmapPrimitive bmp = Resize(new(Math.Max(RoiSize.width, 2), Math.Max(RoiSize.height, 2)));

            return bmp.RotateAt(angle, point);
        }

        // pCoeffs is the 2x3 affine matrix; the shift computed for point makes the rotation turn
        // about that point.
        double[,] pCoeffs = new double[2, 3];
        double xShift = 0;
        double yShift = 0;

        IntelPerformancePrimitives.ippiGetRotateShift(point.X, point.Y, angle, ref xShift, ref yShift);
        IntelPerformancePrimitives.ippiGetRotateTransform(angle, xShift, yShift, pCoeffs).ThrowOnFailure();

        // quad receives the bounding box of the rotated Roi: row 0 holds minimum x and y, row 1
        // maximum x and y.
        double[,] quad = new double[2, 2];

        IntelPerformancePrimitives.ippiGetAffineBound(IppiRectRoi, quad, pCoeffs).ThrowOnFailure();
        // Rebuilding the transform with the box's minimum subtracted moves the rotated image so
        // its bounding box starts at (0, 0).
        IntelPerformancePrimitives.ippiGetRotateTransform(angle, xShift - quad[0, 0], yShift - quad[0, 1], pCoeffs).ThrowOnFailure();

        // Output size is the rotated bounding box rounded up; e.g. bounds of x 0..49 and y 0..99
        // give Ceiling(49 - 0 + 1) = 50 by 100.
        BitmapPrimitive ip = FromRoi(new(Point.Empty, new((int)Math.Ceiling(quad[1, 0] - quad[0, 0] + 1), (int)Math.Ceiling(quad[1, 1] - quad[0, 1] + 1))));

        try
        {
            // Cleared because ippBorderTransp leaves pixels outside the rotated image unwritten,
            // so they end up transparent black.
            ip.Clear();

            int pSpecSize = 0;
            int pInitBufferSize = 0;

            // Cubic warp setup uses the same direction and border type as the init below; the two
            // must agree.
            IntelPerformancePrimitives
                .ippiWarpAffineGetSize(RoiSize, ip.RoiSize, IppDataType.ipp8u, pCoeffs, IppiInterpolationType.ippCubic,
                                       IppiWarpDirection.ippWarpForward, IppiBorderType.ippBorderTransp, ref pSpecSize, ref pInitBufferSize)
                .ThrowOnFailure();

            using MemoryAllocation pSpec = new(pSpecSize);
            using MemoryAllocation pInitBuffer = new(pInitBufferSize);

            double xPos = 0;

            // ColorDepth is passed as the channel count, and 0 and 0.5 are the cubic B and C
            // parameters, as in ResizeCubic.
            IntelPerformancePrimitives
                .ippiWarpAffineCubicInit(RoiSize, ip.RoiSize, IppDataType.ipp8u, pCoeffs, IppiWarpDirection.ippWarpForward,
                                         ColorDepth, 0, 0.5, IppiBorderType.ippBorderTransp, ref xPos, 1, pSpec, pInitBuffer)
                .ThrowOnFailure();

            IppiPoint pDstOffset = new(0, 0);
            // Reads this buffer with its Stride and writes the whole output Roi from the origin.
            IppStatus status = IntelPerformancePrimitives.ippiWarpAffineCubic_8u_C4R(Buffer, Stride, ip.Buffer, ip.Stride, pDstOffset, ip.RoiSize, pSpec, pInitBuffer);

            // ippStsWrongIntersectQuad is not raised as an error, so the cleared bitmap is
            // returned; any other status goes through ThrowOnFailure.
            if (status != IppStatus.ippStsWrongIntersectQuad)
            {
                status.ThrowOnFailure();
            }
        }
        catch
        {
            // The output bitmap is disposed before rethrowing so a failed rotation does not leak
            // memory.
            ip.Dispose();
            throw;
        }

        return ip;
    }

    /// <summary>
    ///     Pre-multiplies the buffers alpha into each pixel
    /// </summary>
    public void AlphaPremul(byte alpha)
    {
        unsafe
        {
            // Scales the pixels in place over the whole Roi by the constant alpha.
            IntelPerformancePrimitives.ippiAlphaPremulC_8u_C4IR(alpha, (byte*)Buffer, Stride, RoiSize);
        }
    }

    /// <summary>
    ///     Sets every pixel to the specified color
    /// </summary>
    /// <param name="color"></param>
    public void Tint(Color color)
    {
        unsafe
        {
            byte* pColor = stackalloc byte[4] { color.B, color.G, color.R, color.A };

            // The AC4 variant writes blue, green and red and leaves alpha unchanged, so the A byte
            // in pColor is not applied.
            IntelPerformancePrimitives.ippiSet_8u_AC4R(pColor, (byte*)Buffer, Stride, RoiSize);
        }
    }

    /// <summary>
    ///     Applies the colour matrix to every pixel's colour channels; alpha stays as it is.
    /// </summary>
    /// <param name="colorMatrix">A GDI+ colour matrix (row vector convention, RGBA order).</param>
    public void ColorTwist(System.Drawing.Imaging.ColorMatrix colorMatrix)
    {
        // The buffer holds B, G, R, A; the matrix indexes R, G, B. Row 4 is the translation, in
        // units of full intensity.
        int[] colorIndex = [2, 1, 0];
        unsafe
        {
            // IPP takes a 3x4 matrix in buffer channel order: row i computes output channel i,
            // columns 0 to 2 weight the inputs and column 3 is the offset.
            float* twist = stackalloc float[12];
            for (var i = 0; i < 3; i++)
            {
                for (var j = 0; j < 3; j++)
                {
                    // The GDI+ matrix is transposed while mapping: twist[i, j] reads
                    // colorMatrix[input j, output i]; e.g. i 0, j 2 reads colorMatrix[0, 2], the
                    // red input's weight on blue output.
                    twist[i * 4 + j] = colorMatrix[colorIndex[j], colorIndex[i]];
                }

                // The translation is multiplied by 255 to reach byte units; e.g. colorMatrix[4, 0]
                // = 0.1 adds 25.5 to red.
                twist[i * 4 + 3] = colorMatrix[4, colorIndex[i]] * 255f;
            }

            // Transforms in place; AC4 leaves the alpha byte as it is.
            IntelPerformancePrimitives.ippiColorTwist32f_8u_AC4IR((byte*)Buffer, Stride, RoiSize, twist);
        }
    }

    /// <summary>
    ///     Filters plain bitmaps
    /// </summary>
    /// <param name="blurSize"></param>
    public void FilterBoxBlur(int blurSize)
    {
        // The mask is square, blurSize pixels on each side.
        IppiSize pMaskSize = new(blurSize, blurSize);

        int pBufferSize = 0;
        // The work buffer size depends on the Roi, the mask and the channel count.
        IntelPerformancePrimitives.ippiFilterBoxBorderGetBufferSize(RoiSize, pMaskSize, IppDataType.ipp8u, ColorDepth, ref pBufferSize);

        using MemoryAllocation pBuffer = new(pBufferSize);

        // Pixels outside the image are treated as a constant colour, the same value for all four
        // entries.
        uint winCol = gdi32.ToWin32Color(Color.FromArgb(0, Color.Black));
        uint[] pBorderValue = [winCol, winCol, winCol, winCol];

        // Source and destination are the same buffer and stride, so the blur replaces the image in
        // place.
        IntelPerformancePrimitives
            .ippiFilterBoxBorder_8u_C4R(Buffer, Stride, Buffer, Stride, RoiSize, pMaskSize, IppiBorderType.ippBorderConst, pBorderValue, pBuffer);
    }

    /// <summary>
    ///     Replaces the color keys in a bitmap
    /// </summary>
    /// <param name="replaceColor"></param>
    public void ReplaceColorKeepAlpha(Color replaceColor)
    {
        unsafe
        {
            // Same AC4 set as Tint: colour channels are replaced and alpha is kept.
            byte* pColor = stackalloc byte[4] { replaceColor.B, replaceColor.G, replaceColor.R, replaceColor.A };

            IntelPerformancePrimitives.ippiSet_8u_AC4R(pColor, (byte*)Buffer, Stride, RoiSize);
        }
    }

    /// <summary>
    ///     Makes a color key in a bitmap transparent. Keys values inclusive.
    /// </summary>
    /// <param name="lowColor"></param>
    /// <param name="highColor"></param>
    public void CompColorKey(Color lowColor, Color highColor)
    {
        unsafe
        {
            // Walks the packed buffer four bytes at a time; Stride times height is the total byte
            // count.
            byte* p = (byte*)Buffer;

            for (int a = 0; a < Stride * RoiSize.height; a += 4)
            {
                // Each of blue, green and red must lie inside its inclusive range and alpha is not
                // compared; e.g. low RGB(250, 0, 250) and high RGB(255, 5, 255) match a pixel of B
                // 252, G 3, R 251. A channel whose low value exceeds its high value matches
                // nothing.
                if (p[a + 0] >= lowColor.B && p[a + 0] <= highColor.B && //-V550
                    p[a + 1] >= lowColor.G && p[a + 1] <= highColor.G &&
                    p[a + 2] >= lowColor.R && p[a + 2] <= highColor.R)
                {
                    // All four bytes are zeroed, alpha included, so a matched pixel becomes
                    // transparent black.
                    p[a + 0] = 0;
                    p[a + 1] = 0;
                    p[a + 2] = 0;
                    p[a + 3] = 0;
                }
            }
        }
    }

    /// <summary>
    ///     Blends bitmaps
    /// </summary>
    /// <param name="dstBitmap"></param>
    /// <param name="dstRect"></param>
    /// <param name="srcRect"></param>
    /// <param name="alphaType"></param>
    /// <param name="maskBitmap">A mask to use when compositing the bitmap</param>
    /// <param name="maskRoi">The maskRoi to used when compositing</param>
    public unsafe void Blend(BitmapPrimitive dstBitmap, Rectangle dstRect, Rectangle srcRect, IppiAlphaType alphaType = IppiAlphaType.ippAlphaOverPremul, BitmapPrimitive? maskBitmap = null, Rectangle? maskRoi = null)
    {
        // The mask takes part only when both maskBitmap and maskRoi are given; otherwise only
        // destination and source are clipped.
        if (maskBitmap is not null && maskRoi.HasValue)
        {
            Rectangle pMaskRoi = maskRoi.Value;

            // Clipping keeps the rectangles equal in size and aligned; nothing is drawn if the
            // overlap is empty.
            if (!TryClipBlendRectangles(ref dstRect, dstBitmap.Roi, ref srcRect, Roi, ref pMaskRoi, maskBitmap.Roi))
            {
                return;
            }

            maskRoi = pMaskRoi;
        }
        else if (!TryClipBlendRectangles(ref dstRect, dstBitmap.Roi, ref srcRect, Roi))
        {
            return;
        }

        // Byte offset of the clipped destination's top-left, with rows of dstBitmap.Roi.Width
        // pixels.
        byte* ptr = (byte*)dstBitmap.Buffer + ColorDepth * (dstBitmap.Roi.Width * dstRect.Top + dstRect.Left);
        // Passing dstRect.Size as capacity makes the pointer overload clip against a box that
        // already matches the clipped area.
        Blend(ptr, dstBitmap.Stride, dstRect.Size, srcRect, alphaType, maskBitmap, maskRoi);
    }

    /// <summary>
    ///     Blends bitmaps
    /// </summary>
    /// <param name="dstBuffer"></param>
    /// <param name="dstStride"></param>
    /// <param name="dstCapacity"></param>
    /// <param name="srcRect"></param>
    /// <param name="alphaType"></param>
    /// <param name="maskBitmap">A mask to use when compositing the bitmap</param>
    /// <param name="maskRoi">The maskRoi to used when compositing</param>
    public unsafe void Blend(byte* dstBuffer, int dstStride, Size dstCapacity, Rectangle srcRect, IppiAlphaType alphaType = IppiAlphaType.ippAlphaOverPremul, BitmapPrimitive? maskBitmap = null, Rectangle? maskRoi = null)
    {
        // The destination is treated as a box of dstCapacity starting at the origin of dstBuffer.
        Rectangle dstRect = new(Point.Empty, dstCapacity);

        if (maskBitmap is not null && maskRoi.HasValue)
        {
            Rectangle pMaskRoi = maskRoi.Value;

            if (!TryClipBlendRectangles(ref dstRect, new(Point.Empty, dstCapacity), ref srcRect, Roi, ref pMaskRoi, maskBitmap.Roi))
            {
                return;
            }

            maskRoi = pMaskRoi;
        }
        else if (!TryClipBlendRectangles(ref dstRect, new(Point.Empty, dstCapacity), ref srcRect, Roi))
        {
            return;
        }

        // A source row must fit into one destination row; e.g. a stride of 400 bytes allows at
        // most 100 pixels.
        if (srcRect.Width > dstStride / 4)
        {
            throw new ArgumentOutOfRangeException(nameof(dstStride));
        }

        // Moves the pointer to the clipped destination's top-left in bytes.
        dstBuffer += dstRect.Top * dstStride + dstRect.Left * ColorDepth;

        IppiSize roiSize = new(srcRect.Width, srcRect.Height);
        byte* pSrc = (byte*)GetStartingPointerFromRoi(srcRect);

        if (maskBitmap is not null && maskRoi.HasValue)
        {
            // Clipped again against the mask bounds before per-pixel reads.
            maskRoi = Rectangle.Intersect(maskRoi.Value, maskBitmap.Roi);

            // Apply alpha
            using MemoryAllocation result = new(Stride * srcRect.Height);
            // The masked copy is written from the temporary buffer's origin, so r keeps srcRect's
            // size at (0, 0).
            Rectangle r = srcRect;
            r.X = 0;
            r.Y = 0;
            // Treats the temporary as single-byte channels Roi.Width * 4 wide over r.Height rows,
            // zeroing the whole buffer before the masked copy.
            IntelPerformancePrimitives.ippiSet_8u_C1R(0, (byte*)result, Roi.Width * ColorDepth, new(Roi.Width * ColorDepth, r.Height));
            // Writes source pixels scaled by the mask's alpha into the temporary, whose rows use
            // this bitmap's width.
            PremultiplyAlphaFromMask((byte*)Buffer, Roi.Width, srcRect, (byte*)maskBitmap.Buffer, maskBitmap.Roi.Width, maskRoi.Value, (byte*)result, Roi.Width, r);

            // The masked temporary replaces the source and is read with Stride, matching its row
            // width.
            pSrc = (byte*)result;

            // Blend
            IntelPerformancePrimitives.ippiAlphaComp_8u_AC4R(pSrc, Stride, dstBuffer, dstStride, dstBuffer, dstStride, roiSize, alphaType);
        }
        else
        {
            // Composites the source over the destination in place, the destination being both
            // second input and output.
            IntelPerformancePrimitives.ippiAlphaComp_8u_AC4R(pSrc, Stride, dstBuffer, dstStride, dstBuffer, dstStride, roiSize, alphaType);
        }
    }

    /// <summary>
    ///     Multiplies the alpha of the current buffer with the input mask
    /// </summary>
    /// <param name="maskBitmap"></param>
    public unsafe void MultiplyAlphaFromMask(BitmapPrimitive maskBitmap)
    {
        // Works in place over this bitmap's Roi, using the mask's whole Roi; the smaller of the
        // two sizes is processed.
        PremultiplyAlphaFromMask((byte*)Buffer, Roi.Width, Roi, (byte*)maskBitmap.Buffer, maskBitmap.Roi.Width, maskBitmap.Roi, (byte*)Buffer, Roi.Width, Roi);
    }

    private unsafe void PremultiplyAlphaFromMask(byte* pSource, int pSourceWidth, Rectangle pSourceRoi, byte* pMask, int pMaskWidth, Rectangle pMaskRoi, byte* pDest, int pDestWidth, Rectangle pDestRoi)
    {
        // Processes only the overlap of the three sizes, so no rectangle is read or written past
        // its own size.
        IppiSize roiSize = new(
            Math.Min(Math.Min(pSourceRoi.Width, pMaskRoi.Width), pDestRoi.Width),
            Math.Min(Math.Min(pSourceRoi.Height, pMaskRoi.Height), pDestRoi.Height));

        for (int y = 0; y < roiSize.height; ++y)
        {
            for (int x = 0; x < roiSize.width; ++x)
            {
                // Each address uses its own row width in pixels times ColorDepth, so the three
                // buffers may differ in width.
                byte* bSource = pSource + ColorDepth * (pSourceWidth * (pSourceRoi.Top + y) + pSourceRoi.Left + x);
                byte* bMask = pMask + ColorDepth * (pMaskWidth * (pMaskRoi.Top + y) + pMaskRoi.Left + x);
                byte* bDest = pDest + ColorDepth * (pDestWidth * (pDestRoi.Top + y) + pDestRoi.Left + x);

                // Mask alpha 255 keeps the pixel, 0 clears it.
                float multiplier = bMask[3] / 255.0F;

                // All four bytes are scaled and truncated; e.g. 200 with mask alpha 128 gives 200
                // * 0.502 = 100.4, stored as 100. Each pixel is read before it is written, so
                // source and destination may be the same buffer.
                bDest[0] = (byte)(bSource[0] * multiplier);
                bDest[1] = (byte)(bSource[1] * multiplier);
                bDest[2] = (byte)(bSource[2] * multiplier);
                bDest[3] = (byte)(bSource[3] * multiplier);
            }
        }
    }

    /// <summary>
    ///     Copies source to destination storage.
    /// </summary>
    /// <param name="dstBitmap"></param>
    /// <param name="destRect"></param>
    /// <param name="srcRect"></param>
    public unsafe void Copy(BitmapPrimitive dstBitmap, Rectangle destRect, Rectangle srcRect)
    {
        // The destination's top-left is clipped; the copied size comes from srcRect clipped to
        // this bitmap and to the remaining destination area.
        Rectangle rect = Rectangle.Intersect(destRect, dstBitmap.Roi);

        // Nothing is copied when destRect lies wholly outside the destination bitmap.
        if (rect.Width <= 0 || rect.Height <= 0)
        {
            return;
        }

        // Limits the copy to what fits right and below the clipped start; e.g. a destination 100
        // wide with rect.Left 80 cuts a 50-pixel width to 20.
        srcRect.Width = Math.Min(srcRect.Width, dstBitmap.Roi.Right - rect.Left);
        srcRect.Height = Math.Min(srcRect.Height, dstBitmap.Roi.Bottom - rect.Top);

        // Byte offset of the clipped destination start, rows being dstBitmap.Roi.Width pixels
        // wide.
        byte* ptr = (byte*)dstBitmap.Buffer + ColorDepth * (dstBitmap.Roi.Width * rect.Top + rect.Left);
        // The pointer overload still clips srcRect to this bitmap's Roi.
        Copy(ptr, dstBitmap.Stride, srcRect);
    }

    /// <summary>
    ///     Copies source to destination storage.
    /// </summary>
    /// <param name="dstBuffer"></param>
    /// <param name="dstStride"></param>
    /// <param name="srcRect"></param>
    public unsafe void Copy(byte* dstBuffer, int dstStride, Rectangle srcRect)
    {
        // Only the part of srcRect inside this bitmap is copied; an empty overlap copies nothing.
        srcRect = Rectangle.Intersect(srcRect, Roi);

        if (srcRect.Width <= 0 || srcRect.Height <= 0)
        {
            return;
        }

        IppiSize roiSize = new(srcRect.Width, srcRect.Height);
        byte* pSrc = (byte*)GetStartingPointerFromRoi(srcRect);

        // Copy
        IntelPerformancePrimitives.ippiCopy_8u_C4R(pSrc, Stride, dstBuffer, dstStride, roiSize);
    }

    /// <summary>
    /// Trims destination and source together so they stay the same size and aligned. Example: dst
    /// (-10, 0, 50, 20) in bounds (0, 0, 100, 100), src (0, 0, 60, 20) in bounds (0, 0, 60, 20):
    /// both become 50 wide, then the left clip of 10 gives dst (0, 0, 40, 20) and src (10, 0, 40,
    /// 20).
    /// </summary>
    internal static bool TryClipBlendRectangles(ref Rectangle dstRect, Rectangle dstBounds, ref Rectangle srcRect, Rectangle srcBounds)
    {
        // Both rectangles first take the smaller size, so later edge clips keep them equal.
        int width = Math.Min(dstRect.Width, srcRect.Width);
        int height = Math.Min(dstRect.Height, srcRect.Height);
        dstRect.Size = new(width, height);
        srcRect.Size = new(width, height);

        // Left and top clips move the start as well as shrink the size, so they run before the
        // right and bottom clips measure the far edges.
        ClipBlendLeft(ref dstRect, dstBounds.Left, ref srcRect, srcBounds.Left);
        ClipBlendTop(ref dstRect, dstBounds.Top, ref srcRect, srcBounds.Top);
        ClipBlendRight(ref dstRect, dstBounds.Right, ref srcRect, srcBounds.Right);
        ClipBlendBottom(ref dstRect, dstBounds.Bottom, ref srcRect, srcBounds.Bottom);

        // False when clipping leaves no area; callers then draw nothing.
        return dstRect.Width > 0 && dstRect.Height > 0;
    }

    /// <summary>
    /// Three-way form of the clipping above, so the mask stays aligned with destination and source.
    /// </summary>
    internal static bool TryClipBlendRectangles(ref Rectangle dstRect, Rectangle dstBounds, ref Rectangle srcRect, Rectangle srcBounds, ref Rectangle maskRect, Rectangle maskBounds)
    {
        // All three rectangles take the smallest width and height.
        int width = Math.Min(Math.Min(dstRect.Width, srcRect.Width), maskRect.Width);
        int height = Math.Min(Math.Min(dstRect.Height, srcRect.Height), maskRect.Height);
        dstRect.Size = new(width, height);
        srcRect.Size = new(width, height);
        maskRect.Size = new(width, height);

        ClipBlendLeft(ref dstRect, dstBounds.Left, ref srcRect, srcBounds.Left, ref maskRect, maskBounds.Left);
        ClipBlendTop(ref dstRect, dstBounds.Top, ref srcRect, srcBounds.Top, ref maskRect, maskBounds.Top);
        ClipBlendRight(ref dstRect, dstBounds.Right, ref srcRect, srcBounds.Right, ref maskRect, maskBounds.Right);
        ClipBlendBottom(ref dstRect, dstBounds.Bottom, ref srcRect, srcBounds.Bottom, ref maskRect, maskBounds.Bottom);

        // Only the destination is tested, since all three are trimmed by the same amounts.
        return dstRect.Width > 0 && dstRect.Height > 0;
    }

    private static void ClipBlendLeft(ref Rectangle dstRect, int dstLeft, ref Rectangle srcRect, int srcLeft)
    {
        // The larger of the amounts by which either rectangle starts left of its bound.
        int clipLeft = Math.Max(dstLeft - dstRect.Left, srcLeft - srcRect.Left);

        if (clipLeft <= 0)
        {
            return;
        }

        // Both rectangles move right and shrink by the same amount, keeping pixel correspondence.
        dstRect = new(dstRect.X + clipLeft, dstRect.Y, dstRect.Width - clipLeft, dstRect.Height);
        srcRect = new(srcRect.X + clipLeft, srcRect.Y, srcRect.Width - clipLeft, srcRect.Height);
    }

    private static void ClipBlendLeft(ref Rectangle dstRect, int dstLeft, ref Rectangle srcRect, int srcLeft, ref Rectangle maskRect, int maskLeft)
    {
        // The largest left overhang among all three rectangles.
        int clipLeft = Math.Max(Math.Max(dstLeft - dstRect.Left, srcLeft - srcRect.Left), maskLeft - maskRect.Left);

        if (clipLeft <= 0)
        {
            return;
        }

        // All three move right and shrink by the same amount.
        dstRect = new(dstRect.X + clipLeft, dstRect.Y, dstRect.Width - clipLeft, dstRect.Height);
        srcRect = new(srcRect.X + clipLeft, srcRect.Y, srcRect.Width - clipLeft, srcRect.Height);
        maskRect = new(maskRect.X + clipLeft, maskRect.Y, maskRect.Width - clipLeft, maskRect.Height);
    }

    private static void ClipBlendTop(ref Rectangle dstRect, int dstTop, ref Rectangle srcRect, int srcTop)
    {
        // The larger of the amounts by which either rectangle starts above its bound.
        int clipTop = Math.Max(dstTop - dstRect.Top, srcTop - srcRect.Top);

        if (clipTop <= 0)
        {
            return;
        }

        // Both move down and shrink by the same amount.
        dstRect = new(dstRect.X, dstRect.Y + clipTop, dstRect.Width, dstRect.Height - clipTop);
        srcRect = new(srcRect.X, srcRect.Y + clipTop, srcRect.Width, srcRect.Height - clipTop);
    }

    private static void ClipBlendTop(ref Rectangle dstRect, int dstTop, ref Rectangle srcRect, int srcTop, ref Rectangle maskRect, int maskTop)
    {
        // The largest top overhang among all three rectangles.
        int clipTop = Math.Max(Math.Max(dstTop - dstRect.Top, srcTop - srcRect.Top), maskTop - maskRect.Top);

        if (clipTop <= 0)
        {
            return;
        }

        // All three move down and shrink together.
        dstRect = new(dstRect.X, dstRect.Y + clipTop, dstRect.Width, dstRect.Height - clipTop);
        srcRect = new(srcRect.X, srcRect.Y + clipTop, srcRect.Width, srcRect.Height - clipTop);
        maskRect = new(maskRect.X, maskRect.Y + clipTop, maskRect.Width, maskRect.Height - clipTop);
    }

    private static void ClipBlendRight(ref Rectangle dstRect, int dstRight, ref Rectangle srcRect, int srcRight)
    {
        // The larger of the amounts by which either rectangle extends past its right bound.
        int clipRight = Math.Max(dstRect.Right - dstRight, srcRect.Right - srcRight);

        if (clipRight <= 0)
        {
            return;
        }

        // Only widths shrink, since the left edges are already in place.
        dstRect.Width -= clipRight;

        // ReSharper disable once RedundantAssignment
        srcRect.Width -= clipRight;
    }

    private static void ClipBlendRight(ref Rectangle dstRect, int dstRight, ref Rectangle srcRect, int srcRight, ref Rectangle maskRect, int maskRight)
    {
        // The largest right overhang among all three rectangles.
        int clipRight = Math.Max(Math.Max(dstRect.Right - dstRight, srcRect.Right - srcRight), maskRect.Right - maskRight);

        if (clipRight <= 0)
        {
            return;
        }

        // All three widths shrink by the same amount.
        dstRect.Width -= clipRight;

        // ReSharper disable once RedundantAssignment
        srcRect.Width -= clipRight;
        maskRect.Width -= clipRight;
    }

    private static void ClipBlendBottom(ref Rectangle dstRect, int dstBottom, ref Rectangle srcRect, int srcBottom)
    {
        // The larger of the amounts by which either rectangle extends past its bottom bound.
        int clipBottom = Math.Max(dstRect.Bottom - dstBottom, srcRect.Bottom - srcBottom);

        if (clipBottom <= 0)
        {
            return;
        }

        // Only heights shrink; top edges are already in place.
        dstRect.Height -= clipBottom;

        // ReSharper disable once RedundantAssignment
        srcRect.Height -= clipBottom;
    }

    private static void ClipBlendBottom(ref Rectangle dstRect, int dstBottom, ref Rectangle srcRect, int srcBottom, ref Rectangle maskRect, int maskBottom)
    {
        // The largest bottom overhang among all three rectangles.
        int clipBottom = Math.Max(Math.Max(dstRect.Bottom - dstBottom, srcRect.Bottom - srcBottom), maskRect.Bottom - maskBottom);

        if (clipBottom <= 0)
        {
            return;
        }

        // All three heights shrink by the same amount.
        dstRect.Height -= clipBottom;

        // ReSharper disable once RedundantAssignment
        srcRect.Height -= clipBottom;
        maskRect.Height -= clipBottom;
    }

    /// <summary>
    /// Leaves the source unchanged by copying it into a new owned bitmap and flipping the copy; the
    /// caller disposes the result.
    /// </summary>
    private static BitmapPrimitive Mirror(BitmapPrimitive source, IppiAxis axis)
    {
        BitmapPrimitive bmp = FromRoi(source.Roi);

        source.Copy(bmp, bmp.Roi, source.Roi);
        bmp.Mirror(axis);

        return bmp;
    }

    private IntPtr GetStartingPointerFromRoi(Rectangle roundedSourceRoi)
    {
        // Byte offset of the rectangle's top-left; e.g. Roi width 100 and a rectangle at (10, 5)
        // give 4 * (100 * 5 + 10) = 2040.
        return Buffer + ColorDepth * (Roi.Width * roundedSourceRoi.Top + roundedSourceRoi.Left);
    }

    private void AllocateBuffer()
    {
        // An instance holds either borrowed or owned memory, never both.
        Trace.Assert(externallyOwnedBuffer == IntPtr.Zero);

        // The allocation is wrapped in a tracing activity that records the requested size.
        using (Instances.EventSources.BitmapPrimitive.Activities.AllocateBuffer(BufferSize))
        {
            privatelyOwnedBuffer = new(BufferSize);
        }
    }

    private void AllocateBuffer(Bitmap b, bool premultiply = true)
    {
        unsafe
        {
            // Allocates first so the copy below has a destination of BufferSize bytes.
            AllocateBuffer();

            // turn source image into ipp bitmap
            BitmapData bmpData = b.LockBits(Roi, ImageLockMode.ReadOnly, PixelFormatG.Format32bppArgb);

            try
            {
                byte* pBitmapData = (byte*)bmpData.Scan0;
                // Copies row by row, since the GDI+ stride and this buffer's packed Stride are
                // passed separately.
                IntelPerformancePrimitives.ippiCopy_8u_C4R(pBitmapData, bmpData.Stride, (byte*)Buffer, Stride, RoiSize);
            }
            finally
            {
                // Unlocked in finally so the GDI+ bitmap is released even if the copy throws.
                b.UnlockBits(bmpData);
            }

            if (premultiply)
            {
                // The AC4 variant multiplies blue, green and red by alpha and leaves alpha as it
                // is.
                IntelPerformancePrimitives.ippiAlphaPremul_8u_AC4IR((byte*)Buffer, Stride, RoiSize);
            }
        }
    }

    private void FreeBuffer()
    {
        // Returns at once for borrowed or already freed memory, so calling it more than once does
        // nothing.
        if (privatelyOwnedBuffer is null)
        {
            return;
        }

        using (Instances.EventSources.BitmapPrimitive.Activities.FreeBuffer())
        {
            privatelyOwnedBuffer.Dispose();
            // Cleared after disposal so Buffer falls back to the borrowed pointer.
            privatelyOwnedBuffer = null;
        }
    }

    /// <summary>
    /// The clone always owns its memory, even when this instance borrows; the whole Roi is copied.
    /// </summary>
    public object Clone()
    {
        unsafe
        {
            BitmapPrimitive bmp = new(Roi);

            bmp.AllocateBuffer();

            // Both bitmaps share Roi and so Stride, letting one stride serve for source and
            // destination.
            IntelPerformancePrimitives.ippiCopy_8u_C4R((byte*)Buffer, Stride, (byte*)bmp.Buffer, Stride, RoiSize);

            return bmp;
        }
    }
}
