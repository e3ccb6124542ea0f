/*
 * Adds the color to each color channel of the bitmap in place with byte saturation, so 200 + 100
 * becomes 255. AC4 leaves alpha untouched, and color.A only fills the fourth slot.
 */
using System;
using System.Drawing;
using Interop = Zaldaren.Drawing.IntelPrimitives.Interop;

namespace Zaldaren.Drawing.Imaging.Blends
{
    /// <summary>
    /// Implements <see cref="BlendMode.LinearDodge"/>.
    /// </summary>
    public sealed class LinearDodge : Normal
    {
        #region Public Methods

        /// <inheritdoc/>
        public unsafe override void Apply(BitmapPrimitive ippBitmap, Color color)
        {
            var color32 = stackalloc byte[] { color.B, color.G, color.R, color.A };
            Interop::IntelPerformancePrimitives.ippiAddC_8u_AC4IRSfs(color32, (byte*)ippBitmap.Buffer, ippBitmap.Stride, ippBitmap.RoiSize, 0);
        }
        #endregion
    }
}
