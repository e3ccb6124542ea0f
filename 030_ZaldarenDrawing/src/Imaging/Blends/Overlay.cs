/*
 * Blends a solid color into a four-channel bitmap with the overlay formula, choosing the branch
 * per channel by comparing color component c with 128. The color overload widens the bitmap and
 * the color into packed float buffers and hands them to a virtual float-buffer overload, which
 * subclasses such as HardLight replace. That overload writes 2·a·c/255 where c is under 128 and
 * 255 - 2(255 - a)(255 - c)/255 elsewhere, each through a byte mask. It overwrites both buffers
 * along the way.
 */
using System;
using System.Drawing;
using Zaldaren.MemoryManagement.Platform;
using Interop = Zaldaren.Drawing.IntelPrimitives.Interop;

namespace Zaldaren.Drawing.Imaging.Blends
{
    /// <summary>
    /// Implements <see cref="BlendMode.Overlay"/>.
    /// </summary>
    public class Overlay : Normal
    {
        #region Public Methods

        /// <inheritdoc/>
        public unsafe override void Apply(BitmapPrimitive ippBitmap, Color color)
        {
            var bitmap = (byte*)ippBitmap.Buffer;
            var roi = ippBitmap.RoiSize;
            // Counts each channel as its own element so single-channel operations cover every byte
            // of a pixel.
            var size = new Interop::IppiSize(roi.width * 4, roi.height);
            var length = 4 * roi.width * 4;
            var stride = ippBitmap.Stride;

            using (var color32 = new MemoryAllocation(length * size.height))
            {
                SetColor((float*)color32, length, roi, color);

                using (var multiply = new MemoryAllocation(length * size.height))
                {
                    Interop::IntelPerformancePrimitives.ippiConvert_8u32f_C4R(bitmap, stride, (float*)multiply, length, roi);
                    // Passes the bitmap floats as v1 and the color floats as v2; the enclosing
                    // using blocks keep both buffers alive until the call returns.
                    this.Apply(ippBitmap, (IntPtr)multiply, (IntPtr)color32);
                }
            }
        }

        /// <summary>
        /// Applies the blend effect to the source bitmap using the specified images.
        /// </summary>
        /// <param name="ippBitmap">The source bitmap.</param>
        /// <param name="v1">The image to use as the multiply source.</param>
        /// <param name="v2">The image to use as the solid color overlay.</param>
        public virtual unsafe void Apply(BitmapPrimitive ippBitmap, IntPtr v1, IntPtr v2)
        {
            var bitmap = (byte*)ippBitmap.Buffer;
            var roi = ippBitmap.RoiSize;
            var size = new Interop::IppiSize(roi.width * 4, roi.height);
            var length = 4 * roi.width * 4;
            var stride = ippBitmap.Stride;

            using (var copy = new MemoryAllocation(stride * size.height))
            {
                Interop::IntelPerformancePrimitives.ippiCopy_8u_C4R(bitmap, stride, (byte*)copy, stride, roi);

                using (var mask = new MemoryAllocation(stride * size.height))
                {
                    // Per-channel mask of 255 where c is under 128, in the bitmap's byte layout
                    // and stride.
                    Interop::IntelPerformancePrimitives.ippiCompareC_32f_C1R((float*)v2, length, 128.0f, (byte*)mask, stride, size, Interop::IppCmpOp.ippCmpLess);
                    Interop::IntelPerformancePrimitives.ippiMulC_32f_C1IR(2f, (float*)v1, length, size);
                    Interop::IntelPerformancePrimitives.ippiMul_32f_C1IR((float*)v2, length, (float*)v1, length, size);
                    Interop::IntelPerformancePrimitives.ippiDivC_32f_C1IR(255f, (float*)v1, length, size);
                    // AC4 writes only color channels into the copy, whose alpha bytes remain the
                    // bitmap's, so the masked copy restores alpha. For example, a=200, c=100 gives
                    // 156.86, stored as 157.
                    Interop::IntelPerformancePrimitives.ippiConvert_32f8u_AC4R((float*)v1, length, (byte*)copy, stride, roi, Interop::IppRoundMode.ippRndNear);
                    Interop::IntelPerformancePrimitives.ippiCopy_8u_C1MR((byte*)copy, stride, bitmap, stride, size, (byte*)mask, stride);
                    Interop::IntelPerformancePrimitives.ippiNot_8u_C1IR((byte*)mask, stride, size);
                    // Reloading from the partly rewritten bitmap still yields the original values
                    // where they are needed, because the channels already written are the ones the
                    // inverted mask now excludes.
                    Interop::IntelPerformancePrimitives.ippiConvert_8u32f_C4R(bitmap, stride, (float*)v1, length, roi);
                    Interop::IntelPerformancePrimitives.ippiMulC_32f_C1IR(-1f, (float*)v1, length, size);
                    Interop::IntelPerformancePrimitives.ippiAddC_32f_C1IR(255.0f, (float*)v1, length, size);
                    Interop::IntelPerformancePrimitives.ippiMulC_32f_C1IR(-1f, (float*)v2, length, size);
                    // v2 is left holding 255 - c, so the caller's color buffer has changed once
                    // this call returns.
                    Interop::IntelPerformancePrimitives.ippiAddC_32f_C1IR(255.0f, (float*)v2, length, size);
                    Interop::IntelPerformancePrimitives.ippiMulC_32f_C1IR(2f, (float*)v1, length, size);
                    Interop::IntelPerformancePrimitives.ippiMul_32f_C1IR((float*)v2, length, (float*)v1, length, size);
                    Interop::IntelPerformancePrimitives.ippiDivC_32f_C1IR(255f, (float*)v1, length, size);
                    Interop::IntelPerformancePrimitives.ippiMulC_32f_C1IR(-1f, (float*)v1, length, size);
                    Interop::IntelPerformancePrimitives.ippiAddC_32f_C1IR(255.0f, (float*)v1, length, size);
                    // High branch result; e.g. a=100, c=200 gives 255 - 2·155·55/255 = 188.14,
                    // stored as 188.
                    Interop::IntelPerformancePrimitives.ippiConvert_32f8u_AC4R((float*)v1, length, (byte*)copy, stride, roi, Interop::IppRoundMode.ippRndNear);
                    Interop::IntelPerformancePrimitives.ippiCopy_8u_C1MR((byte*)copy, stride, bitmap, stride, size, (byte*)mask, stride);
                }
            }
        }
        #endregion
    }
}
