/*
 * Overrides the float-buffer stage of the overlay blend, so the color overload inherited from
 * Overlay fills v1 with the bitmap and v2 with the color and then lands here. Each channel byte
 * takes 2·a·c/255 where v1 is at most 127.5, and c + (255 - c)(a - 127.5)/127.5 otherwise. Each
 * branch is written through a byte mask. The bitmap's alpha bytes survive because the masked
 * copies draw them from a copy of the bitmap whose alpha the AC4 conversions never overwrite.
 */
using System;
using Zaldaren.MemoryManagement.Platform;
using Interop = Zaldaren.Drawing.IntelPrimitives.Interop;

namespace Zaldaren.Drawing.Imaging.Blends
{
    /// <summary>  
    /// Implements <see cref="BlendMode.HardLight"/>.
    /// </summary>
    public sealed class HardLight : Overlay
    {
        #region Public Methods

        /// <inheritdoc/>
        public unsafe override void Apply(BitmapPrimitive ippBitmap, IntPtr v1, IntPtr v2)
        {
            var bitmap = (byte*)ippBitmap.Buffer;
            var roi = ippBitmap.RoiSize;
            var size = new Interop::IppiSize(roi.width * 4, roi.height);
            var length = 4 * roi.width * 4;
            var stride = ippBitmap.Stride;

            using (var copy = new MemoryAllocation(stride * size.height))
            {
                // Keeps the bitmap's own bytes, alpha included, as the source for the masked
                // write-backs.
                Interop::IntelPerformancePrimitives.ippiCopy_8u_C4R(bitmap, stride, (byte*)copy, stride, roi);

                using (var mask = new MemoryAllocation(stride * size.height))
                {
                    // Mask byte is 255 per channel where v1 is at most 127.5. It uses the bitmap's
                    // byte layout and stride, so it can steer the byte copies directly.
                    Interop::IntelPerformancePrimitives.ippiCompareC_32f_C1R((float*)v1, length, 127.5f, (byte*)mask, stride, size, Interop::IppCmpOp.ippCmpLessEq);

                    using (var product = new MemoryAllocation(length * size.height))
                    {
                        Interop::IntelPerformancePrimitives.ippiMul_32f_C1R((float*)v1, length, (float*)v2, length, (float*)product, length, size);
                        // Dividing by 127.5 equals multiplying by 2/255; e.g. a=100, c=200 gives
                        // 156.86, stored as 157.
                        Interop::IntelPerformancePrimitives.ippiDivC_32f_C1IR(127.5f, (float*)product, length, size);
                        Interop::IntelPerformancePrimitives.ippiConvert_32f8u_AC4R((float*)product, length, (byte*)copy, stride, roi, Interop::IppRoundMode.ippRndNear);
                        Interop::IntelPerformancePrimitives.ippiCopy_8u_C1MR((byte*)copy, stride, bitmap, stride, size, (byte*)mask, stride);
                        Interop::IntelPerformancePrimitives.ippiNot_8u_C1IR((byte*)mask, stride, size);
                        // Screen branch for the remaining channels; v1 is only read here, so it
                        // still holds the bitmap values.
                        Interop::IntelPerformancePrimitives.ippiSubC_32f_C1R((float*)v1, length, 127.5f, (float*)product, length, size);
                        Interop::IntelPerformancePrimitives.ippiDivC_32f_C1IR(127.5f, (float*)product, length, size);
                        Interop::IntelPerformancePrimitives.ippiMulC_32f_C1IR(-1f, (float*)v2, length, size);
                        Interop::IntelPerformancePrimitives.ippiAddC_32f_C1IR(255f, (float*)v2, length, size);
                        Interop::IntelPerformancePrimitives.ippiMul_32f_C1IR((float*)v2, length, (float*)product, length, size);
                        // This step and the next turn 255 - c back into c, so v2 holds the color
                        // again for the addition below.
                        Interop::IntelPerformancePrimitives.ippiSubC_32f_C1IR(255f, (float*)v2, length, size);
                        Interop::IntelPerformancePrimitives.ippiMulC_32f_C1IR(-1f, (float*)v2, length, size);
                        Interop::IntelPerformancePrimitives.ippiAdd_32f_C1IR((float*)v2, length, (float*)product, length, size);
                        Interop::IntelPerformancePrimitives.ippiConvert_32f8u_AC4R((float*)product, length, (byte*)copy, stride, roi, Interop::IppRoundMode.ippRndNear);
                        // e.g. a=200, c=100 gives 100 + 155·72.5/127.5 = 188.14, stored as 188.
                        Interop::IntelPerformancePrimitives.ippiCopy_8u_C1MR((byte*)copy, stride, bitmap, stride, size, (byte*)mask, stride);
                    }
                }
            }
        }
        #endregion
    }
}
