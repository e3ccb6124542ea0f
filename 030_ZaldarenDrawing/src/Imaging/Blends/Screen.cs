/*
 * Lightens each color channel of a four-channel bitmap to 255 - (255 - a)(255 - c)/255 for bitmap
 * value a and color component c. Both operands are widened into packed float buffers, inverted,
 * multiplied and scaled. The result is then inverted back and rounded into the bitmap, with alpha
 * left as it was.
 */
using System;
using System.Drawing;
using Zaldaren.MemoryManagement.Platform;
using Interop = Zaldaren.Drawing.IntelPrimitives.Interop;

namespace Zaldaren.Drawing.Imaging.Blends
{
    /// <summary>
    /// Implements <see cref="BlendMode.Screen"/>.
    /// </summary>
    public sealed class Screen : Normal
    {
        #region Public Methods

        /// <inheritdoc/>
        public unsafe override void Apply(BitmapPrimitive ippBitmap, Color color)
        {
            var bitmap = (byte*)ippBitmap.Buffer;
            var roi = ippBitmap.RoiSize;
            // Treats each channel as its own element so the single-channel operations cover all
            // four bytes of a pixel.
            var size = new Interop::IppiSize(roi.width * 4, roi.height);
            var length = 4 * roi.width * 4;
            var stride = ippBitmap.Stride;

            using (var color32 = new MemoryAllocation(length * size.height))
            {
                SetColor((float*)color32, length, roi, color);

                using (var bitmap32 = new MemoryAllocation(length * size.height))
                {
                    Interop::IntelPerformancePrimitives.ippiConvert_8u32f_C4R(bitmap, stride, (float*)bitmap32, length, roi);
                    Interop::IntelPerformancePrimitives.ippiMulC_32f_C1IR(-1f, (float*)bitmap32, length, size);
                    Interop::IntelPerformancePrimitives.ippiAddC_32f_C1IR(255.0f, (float*)bitmap32, length, size);
                    Interop::IntelPerformancePrimitives.ippiMulC_32f_C1IR(-1f, (float*)color32, length, size);
                    Interop::IntelPerformancePrimitives.ippiAddC_32f_C1IR(255.0f, (float*)color32, length, size);
                    // Product of the inverses; e.g. a=200, c=100 gives 55·155/255 = 33.43, so the
                    // result is 221.57, stored as 222.
                    Interop::IntelPerformancePrimitives.ippiMul_32f_C1IR((float*)color32, length, (float*)bitmap32, length, size);
                    Interop::IntelPerformancePrimitives.ippiDivC_32f_C1IR(255f, (float*)bitmap32, length, size);
                    Interop::IntelPerformancePrimitives.ippiMulC_32f_C1IR(-1f, (float*)bitmap32, length, size);
                    Interop::IntelPerformancePrimitives.ippiAddC_32f_C1IR(255.0f, (float*)bitmap32, length, size);
                    // AC4 writes the color channels only.
                    Interop::IntelPerformancePrimitives.ippiConvert_32f8u_AC4R((float*)bitmap32, length, bitmap, stride, roi, Interop::IppRoundMode.ippRndNear);
                }
            }
        }
        #endregion
    }
}
