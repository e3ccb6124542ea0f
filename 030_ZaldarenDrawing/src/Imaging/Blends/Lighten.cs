/*
 * Replaces each color channel of a four-channel bitmap with the larger of its byte and the
 * matching color component, and leaves alpha as it was. The work is done on bytes: a copy of the
 * bitmap takes the color wherever the color is greater. Only the copy's color channels are then
 * copied back.
 */
using System;
using System.Drawing;
using Zaldaren.MemoryManagement.Platform;
using Interop = Zaldaren.Drawing.IntelPrimitives.Interop;

namespace Zaldaren.Drawing.Imaging.Blends
{
    /// <summary>  
    /// Implements <see cref="BlendMode.Lighten"/>.
    /// </summary>
    public sealed class Lighten : Normal
    {
        #region Public Methods

        /// <inheritdoc/>
        public unsafe override void Apply(BitmapPrimitive ippBitmap, Color color)
        {
            var bitmap = (byte*)ippBitmap.Buffer;
            var roi = ippBitmap.RoiSize;
            var size = new Interop::IppiSize(roi.width * 4, roi.height);
            var stride = ippBitmap.Stride;

            using (var copy = new MemoryAllocation(stride * size.height))
            {
                Interop::IntelPerformancePrimitives.ippiCopy_8u_C4R(bitmap, stride, (byte*)copy, stride, roi);

                using (var color32 = new MemoryAllocation(stride * size.height))
                {
                    SetColor((byte*)color32, stride, roi, color);

                    using (var result = new MemoryAllocation(stride * size.height))
                    {
                        // Per-byte mask of 255 where the color byte exceeds the bitmap byte; e.g.
                        // bitmap 80 against color 100 picks 100, while bitmap 200 keeps 200.
                        Interop::IntelPerformancePrimitives.ippiCompare_8u_C1R((byte*)color32, stride, bitmap, stride, (byte*)result, stride, size, Interop::IppCmpOp.ippCmpGreater);
                        Interop::IntelPerformancePrimitives.ippiCopy_8u_C1MR((byte*)color32, stride, (byte*)copy, stride, size, (byte*)result, stride);
                        // AC4 skips alpha, so a larger color alpha taken into the copy never
                        // reaches the bitmap.
                        Interop::IntelPerformancePrimitives.ippiCopy_8u_AC4R((byte*)copy, stride, bitmap, stride, roi);
                    }
                }
            }
        }
        #endregion
    }
}
