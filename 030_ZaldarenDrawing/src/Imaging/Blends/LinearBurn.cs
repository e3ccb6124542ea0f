/*
 * Darkens each color channel of a four-channel bitmap to max(0, b + c - 255) for bitmap byte b and
 * color component c. The sum is formed in 16-bit signed buffers because it can reach 510, which a
 * byte cannot hold.
 */
using System;
using System.Drawing;
using Zaldaren.MemoryManagement.Platform;
using Interop = Zaldaren.Drawing.IntelPrimitives.Interop;

namespace Zaldaren.Drawing.Imaging.Blends
{
    /// <summary>
    /// Implements <see cref="BlendMode.LinearBurn"/>.
    /// </summary>
    public sealed class LinearBurn : Normal
    {
        #region Public Methods

        /// <inheritdoc/>
        public unsafe override void Apply(BitmapPrimitive ippBitmap, Color color)
        {
            var bitmap = (byte*)ippBitmap.Buffer;
            var roi = ippBitmap.RoiSize;
            var size = new Interop::IppiSize(roi.width * 4, roi.height);
            // Bytes per packed 16-bit row: four channels of two bytes each.
            var length = 2 * roi.width * 4;
            var stride = ippBitmap.Stride;

            using (var color16 = new MemoryAllocation(length * size.height))
            {
                SetColor((short*)color16, length, roi, color);

                using (var result = new MemoryAllocation(stride * size.height))
                {
                    using (var sum = new MemoryAllocation(length * size.height))
                    {
                        Interop::IntelPerformancePrimitives.ippiConvert_8u16s_AC4R(bitmap, stride, (short*)sum, length, roi);
                        Interop::IntelPerformancePrimitives.ippiAdd_16s_AC4IRSfs((short*)color16, length, (short*)sum, length, roi, 0);
                        // Marks channels whose sum stays under 255, where the result would be
                        // negative; e.g. 100 + 100 = 200 is marked and becomes 0, while 200 + 100
                        // = 300 becomes 45.
                        Interop::IntelPerformancePrimitives.ippiCompareC_16s_C1R((short*)sum, length, 0x00FF, (byte*)result, stride, size, Interop::IppCmpOp.ippCmpLess);
                        Interop::IntelPerformancePrimitives.ippiSubC_16s_C1IRSfs(0x00FF, (short*)sum, length, size, 0);
                        Interop::IntelPerformancePrimitives.ippiSet_16s_C1MR(0, (short*)sum, length, size, (byte*)result, stride);
                        // AC4 leaves the bitmap's alpha bytes as they were.
                        Interop::IntelPerformancePrimitives.ippiConvert_16s8u_AC4R((short*)sum, length, bitmap, stride, roi);
                    }
                }
            }
        }
        #endregion
    }
}
