/*
 * Blends a solid color into a four-channel bitmap channel by channel, choosing by comparing the
 * bitmap value a with 128 and using color component c. Below 128 the result is min(c, 2a); from
 * 128 up it is max(c, 2a - 256). The result buffer starts filled with the color, and byte masks
 * overwrite only the channels where the doubled or shifted bitmap value wins. The final conversion
 * leaves the bitmap's alpha as it was.
 */
using System;
using System.Drawing;
using Zaldaren.MemoryManagement.Platform;
using Interop = Zaldaren.Drawing.IntelPrimitives.Interop;

namespace Zaldaren.Drawing.Imaging.Blends
{
    /// <summary>
    /// Implements <see cref="BlendMode.PinLight"/>.
    /// </summary>
    public sealed class PinLight : Normal
    {
        #region Public Methods

        /// <inheritdoc/>
        public unsafe override void Apply(BitmapPrimitive ippBitmap, Color color)
        {
            var bitmap = (byte*)ippBitmap.Buffer;
            var roi = ippBitmap.RoiSize;
            var size = new Interop::IppiSize(roi.width * 4, roi.height);
            var length = 4 * roi.width * 4;
            var stride = ippBitmap.Stride;

            using (var copy = new MemoryAllocation(length * size.height))
            {
                using (var original = new MemoryAllocation(length * size.height))
                {
                    // Widens the bitmap bytes into packed float rows of 16 bytes per pixel.
                    Interop::IntelPerformancePrimitives.ippiConvert_8u32f_C4R(bitmap, stride, (float*)original, length, roi);

                    using (var color32 = new MemoryAllocation(length * size.height))
                    {
                        SetColor((float*)color32, length, roi, color);

                        using (var mask = new MemoryAllocation(stride * size.height))
                        {
                            using (var combined = new MemoryAllocation(stride * size.height))
                            {
                                Interop::IntelPerformancePrimitives.ippiCompareC_32f_C1R((float*)original, length, 128.0f, (byte*)mask, stride, size, Interop::IppCmpOp.ippCmpLess);
                                // Starts the result at c, the value kept wherever neither masked
                                // overwrite applies.
                                Interop::IntelPerformancePrimitives.ippiCopy_32f_C4R((float*)color32, length, (float*)copy, length, roi);
                                Interop::IntelPerformancePrimitives.ippiMulC_32f_C1IR(2f, (float*)original, length, size);
                                // Marks channels where 2a does not exceed c; e.g. a=50, c=200
                                // gives 100.
                                Interop::IntelPerformancePrimitives.ippiCompare_32f_C1R((float*)color32, length, (float*)original, length, (byte*)combined, stride, size, Interop::IppCmpOp.ippCmpGreaterEq);
                                Interop::IntelPerformancePrimitives.ippiAnd_8u_C1IR((byte*)mask, stride, (byte*)combined, stride, size);
                                Interop::IntelPerformancePrimitives.ippiCopy_32f_C1MR((float*)original, length, (float*)copy, length, size, (byte*)combined, stride);
                                // Halving turns 2a back into a before the high branch is formed.
                                Interop::IntelPerformancePrimitives.ippiDivC_32f_C1IR(2f, (float*)original, length, size);
                                Interop::IntelPerformancePrimitives.ippiNot_8u_C1IR((byte*)mask, stride, size);
                                Interop::IntelPerformancePrimitives.ippiSubC_32f_C1IR(128f, (float*)original, length, size);
                                Interop::IntelPerformancePrimitives.ippiMulC_32f_C1IR(2f, (float*)original, length, size);
                                // Marks channels where 2a - 256 exceeds c; e.g. a=200, c=100 gives
                                // 144, while a=200, c=180 keeps 180.
                                Interop::IntelPerformancePrimitives.ippiCompare_32f_C1R((float*)original, length, (float*)color32, length, (byte*)combined, stride, size, Interop::IppCmpOp.ippCmpGreater);
                                Interop::IntelPerformancePrimitives.ippiAnd_8u_C1IR((byte*)mask, stride, (byte*)combined, stride, size);
                                Interop::IntelPerformancePrimitives.ippiCopy_32f_C1MR((float*)original, length, (float*)copy, length, size, (byte*)combined, stride);
                                // Rounds the chosen floats to bytes; AC4 keeps the bitmap's alpha
                                // bytes.
                                Interop::IntelPerformancePrimitives.ippiConvert_32f8u_AC4R((float*)copy, length, bitmap, stride, roi, Interop::IppRoundMode.ippRndNear);
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
