using System.Drawing;

namespace Zaldaren.Drawing.Imaging.Blends
{
    /// <summary>
    /// Implements <see cref="BlendMode.DarkerColor"/>: each pixel keeps whichever of base and colour is darker (the lower sum of its channels), as a whole.
    /// </summary>
    public sealed class DarkerColor : Normal
    {
        #region Public Methods

        /// <inheritdoc/>
        public unsafe override void Apply(BitmapPrimitive ippBitmap, Color color)
        {
            // Bytes are in B, G, R, A order; the fourth byte is left unchanged.
            int colorSum = color.B + color.G + color.R;
            var roi = ippBitmap.RoiSize;
            for (var y = 0; y < roi.height; y++)
            {
                var row = (byte*)ippBitmap.Buffer + (y * ippBitmap.Stride);
                for (var x = 0; x < roi.width; x++)
                {
                    var pixel = row + (x * 4);
                    if (colorSum < pixel[0] + pixel[1] + pixel[2])
                    {
                        pixel[0] = color.B;
                        pixel[1] = color.G;
                        pixel[2] = color.R;
                    }
                }
            }
        }

        #endregion
    }
}
