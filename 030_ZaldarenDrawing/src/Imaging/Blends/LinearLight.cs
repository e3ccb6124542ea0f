/*
 * Blends a solid color into a four-channel bitmap channel by channel, choosing the formula by
 * comparing the bitmap value a with 128 and using color component c. Below 128 the result is 2a +
 * c - 255, forced to 0 when 2a + c is under 255. From 128 up it is c + 2(a - 128). All the work
 * runs on packed float buffers with byte masks selecting between branches, and the final
 * conversion leaves the bitmap's alpha bytes as they were.
 */
using System;
using System.Drawing;
using Zaldaren.MemoryManagement.Platform;
using Interop = Zaldaren.Drawing.IntelPrimitives.Interop;

namespace Zaldaren.Drawing.Imaging.Blends
{
    /// <summary>
    /// Implements <see cref="BlendMode.LinearLight"/>.
    /// </summary>
    public sealed class LinearLight : Normal
    {
        #region Public Methods

        /// <inheritdoc/>
        public unsafe override void Apply(BitmapPrimitive ippBitmap, Color color)
        {
            var bitmap = (byte*)ippBitmap.Buffer;
            var roi = ippBitmap.RoiSize;
            var size = new Interop::IppiSize(roi.width * 4, roi.height);
            // Bytes per packed float row: four channels of four bytes each.
            var length = 4 * roi.width * 4;
            var stride = ippBitmap.Stride;

            using (var copy = new MemoryAllocation(length * size.height))
            {
                using (var original = new MemoryAllocation(length * size.height))
                {
                    using (var color32 = new MemoryAllocation(length * size.height))
                    {
                        Interop::IntelPerformancePrimitives.ippiConvert_8u32f_C4R(bitmap, stride, (float*)original, length, roi);
                        SetColor((float*)color32, length, roi, color);

                        using (var mask = new MemoryAllocation(stride * size.height))
                        {
                            using (var combined = new MemoryAllocation(stride * size.height))
                            {
                                // mask marks channels where a is below 128; after the Not step
                                // further down it marks those from 128 up.
                                Interop::IntelPerformancePrimitives.ippiCompareC_32f_C1R((float*)original, length, 128.0f, (byte*)mask, stride, size, Interop::IppCmpOp.ippCmpLess);
                                Interop::IntelPerformancePrimitives.ippiCopy_32f_C4R((float*)color32, length, (float*)copy, length, roi);
                                Interop::IntelPerformancePrimitives.ippiMulC_32f_C1IR(2f, (float*)original, length, size);
                                Interop::IntelPerformancePrimitives.ippiAdd_32f_C1IR((float*)color32, length, (float*)original, length, size);
                                // combined marks channels whose 2a + c falls under 255; after the
                                // And below it keeps only low-branch channels, e.g. a=50, c=100
                                // gives 200 and is zeroed.
                                Interop::IntelPerformancePrimitives.ippiCompareC_32f_C1R((float*)original, length, 255f, (byte*)combined, stride, size, Interop::IppCmpOp.ippCmpLess);
                                Interop::IntelPerformancePrimitives.ippiAnd_8u_C1IR((byte*)mask, stride, (byte*)combined, stride, size);
                                // Loads 2a + c into every element of the result buffer as the
                                // low-branch value before 255 is subtracted; e.g. a=100, c=100
                                // gives 300 - 255 = 45.
                                Interop::IntelPerformancePrimitives.ippiCopy_32f_C1R((float*)original, length, (float*)copy, length, size);
                                Interop::IntelPerformancePrimitives.ippiSubC_32f_C1IR(255f, (float*)copy, length, size);
                                Interop::IntelPerformancePrimitives.ippiSet_32f_C1MR(0f, (float*)copy, length, size, (byte*)combined, stride);
                                // Subtracting c and then halving recover a from 2a + c, so the
                                // high branch starts from the original bitmap value.
                                Interop::IntelPerformancePrimitives.ippiSub_32f_C1IR((float*)color32, length, (float*)original, length, size);
                                Interop::IntelPerformancePrimitives.ippiDivC_32f_C1IR(2f, (float*)original, length, size);
                                Interop::IntelPerformancePrimitives.ippiNot_8u_C1IR((byte*)mask, stride, size);
                                Interop::IntelPerformancePrimitives.ippiSubC_32f_C1IR(128f, (float*)original, length, size);
                                Interop::IntelPerformancePrimitives.ippiMulC_32f_C1IR(2f, (float*)original, length, size);
                                // High branch gives c + 2(a - 128); e.g. a=200, c=100 gives 244.
                                Interop::IntelPerformancePrimitives.ippiAdd_32f_C1IR((float*)color32, length, (float*)original, length, size);
                                // Copied only where a is at least 128, replacing the low-branch
                                // values there.
                                Interop::IntelPerformancePrimitives.ippiCopy_32f_C1MR((float*)original, length, (float*)copy, length, size, (byte*)mask, stride);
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
