using System;
using System.Drawing;

namespace Zaldaren.Drawing.Imaging.Blends
{
    /// <summary>
    /// Implements <see cref="BlendMode.Subtract"/>: each channel takes the base less the colour, never below 0.
    /// </summary>
    public sealed class Subtract : Normal
    {
        #region Public Methods

        /// <inheritdoc/>
        public unsafe override void Apply(BitmapPrimitive ippBitmap, Color color)
        {
            // Bytes are in B, G, R, A order; the fourth byte is left unchanged.
            var blend = stackalloc int[] { color.B, color.G, color.R };
            var roi = ippBitmap.RoiSize;
            for (var y = 0; y < roi.height; y++)
            {
                var row = (byte*)ippBitmap.Buffer + (y * ippBitmap.Stride);
                for (var x = 0; x < roi.width; x++)
                {
                    var pixel = row + (x * 4);
                    for (var channel = 0; channel < 3; channel++)
                    {
                        pixel[channel] = (byte)Blend(pixel[channel], blend[channel]);
                    }
                }
            }
        }

        #endregion

        private static int Blend(int source, int blend) => Math.Max(0, source - blend);
    }
}
