/*
 * Multiplies each color channel of the bitmap in place by the color component and scales by 255,
 * so 200 against 100 gives about 78. AC4 leaves alpha untouched.
 */
using System;
using System.Drawing;
using Interop = Zaldaren.Drawing.IntelPrimitives.Interop;

namespace Zaldaren.Drawing.Imaging.Blends
{
    /// <summary>
    /// Implements <see cref="BlendMode.Multiply"/>.
    /// </summary>
    public sealed class Multiply : Normal
    {
        #region Public Methods

        /// <inheritdoc/>
        public unsafe override void Apply(BitmapPrimitive ippBitmap, Color color)
        {
            var color32 = stackalloc byte[] { color.B, color.G, color.R, color.A };
            Interop::IntelPerformancePrimitives.ippiMulCScale_8u_AC4IR(color32, (byte*)ippBitmap.Buffer, ippBitmap.Stride, ippBitmap.RoiSize);
        }
        #endregion
    }
}
