/*
 * Blends a solid color into a four-channel bitmap as b + c - 2·b·c/255 for each color channel,
 * where b is the bitmap byte and c the color component. Both operands are widened into tightly
 * packed float buffers and combined with single-channel arithmetic. The result is then rounded
 * back into the bitmap, and its alpha bytes are left as they were.
 */
using System;
using System.Drawing;
using Zaldaren.MemoryManagement.Platform;
using Interop = Zaldaren.Drawing.IntelPrimitives.Interop;

namespace Zaldaren.Drawing.Imaging.Blends
{
    /// <summary>
    /// Implements <see cref="BlendMode.Exclusion"/>.
    /// </summary>
    public sealed class Exclusion : Normal
    {
        #region Public Methods

        /// <inheritdoc/>
        public unsafe override void Apply(BitmapPrimitive ippBitmap, Color color)
        {
            var bitmap = (byte*)ippBitmap.Buffer;
            var roi = ippBitmap.RoiSize;
            // Treats each pixel as four single-channel elements so the C1 operations below touch
            // every channel, alpha included.
            var size = new Interop::IppiSize(roi.width * 4, roi.height);
            // Bytes per packed float row: four channels of four bytes each, e.g. 160 for a
            // 10-pixel width.
            var length = 4 * roi.width * 4;
            var stride = ippBitmap.Stride;

            using (var original = new MemoryAllocation(length * size.height))
            {
                SetColor((float*)original, length, roi, color);

                using (var difference = new MemoryAllocation(length * size.height))
                {
                    Interop::IntelPerformancePrimitives.ippiConvert_8u32f_C4R(bitmap, stride, (float*)difference, length, roi);
                    Interop::IntelPerformancePrimitives.ippiMul_32f_C1IR((float*)original, length, (float*)difference, length, size);
                    Interop::IntelPerformancePrimitives.ippiMulC_32f_C1IR(2f, (float*)difference, length, size);
                    Interop::IntelPerformancePrimitives.ippiDivC_32f_C1IR(255f, (float*)difference, length, size);
                    // With the scaling above this leaves -2·b·c/255, so adding c next gives c -
                    // 2·b·c/255.
                    Interop::IntelPerformancePrimitives.ippiMulC_32f_C1IR(-1f, (float*)difference, length, size);
                    Interop::IntelPerformancePrimitives.ippiAdd_32f_C1IR((float*)original, length, (float*)difference, length, size);
                    // Reuses the color buffer, no longer needed, to reload the bitmap as floats
                    // for the final addition.
                    Interop::IntelPerformancePrimitives.ippiConvert_8u32f_C4R(bitmap, stride, (float*)original, length, roi);
                    Interop::IntelPerformancePrimitives.ippiAdd_32f_C1IR((float*)original, length, (float*)difference, length, size);
                    // Rounds to nearest and skips alpha; e.g. b=200, c=100 gives 100 - 156.86 +
                    // 200 = 143.14, stored as 143.
                    Interop::IntelPerformancePrimitives.ippiConvert_32f8u_AC4R((float*)difference, length, bitmap, stride, roi, Interop::IppRoundMode.ippRndNear);
                }
            }
        }
        #endregion
    }
}
