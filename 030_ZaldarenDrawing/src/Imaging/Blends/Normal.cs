using System.Drawing;
using System.Drawing.Imaging;
using Interop = Zaldaren.Drawing.IntelPrimitives.Interop;

namespace Zaldaren.Drawing.Imaging.Blends
{
    /// <summary>
    /// Implements <see cref="BlendMode.Normal"/>.
    /// </summary>
    public abstract class Normal
    {
        #region Public Methods

        /// <summary>
        /// Applies the blend effect to the source bitmap using the specified color.
        /// </summary>
        /// <param name="ippBitmap">The source bitmap.</param>
        /// <param name="color">The color.</param>
        public abstract void Apply(BitmapPrimitive ippBitmap, Color color);

        /// <summary>
        /// Applies the blend effect to the source bitmap using the specified color.
        /// </summary>
        /// <param name="bitmap">The <see cref="Bitmap"/>.</param>
        /// <param name="color">The color.</param>
        public void Apply(Bitmap bitmap, Color color)
        {
            // The abstract base for all blends. Every subclass receives the locked 32bpp pixels
            // through this wrapper.
            var bounds = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            // Locking as Format32bppArgb gives four bytes per pixel in every format the blends
            // read, whatever the bitmap's own format.
            var bitmapData = bitmap.LockBits(bounds, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);

            try
            {
                // The primitive wraps Scan0 for the call only and is disposed before the bits are
                // unlocked.
                using (var ippBitmap = BitmapPrimitive.FromBits(bitmapData.Scan0, bounds))
                {
                    this.Apply(ippBitmap, color);
                }
            }
            finally
            {
                // Unlocking in finally writes the pixels back even when a blend throws.
                bitmap.UnlockBits(bitmapData);
            }
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Sets the color for the specified <see cref="Bitmap"/>.
        /// </summary>
        /// <param name="p">A pointer to the first pixel in the bitmap.</param>
        /// <param name="stride">The row stride, in bytes, of the bitmap.</param>
        /// <param name="roi">The region of interest.</param>
        /// <param name="color">The color.</param>
        protected unsafe static void SetColor(float* p, int stride, Interop::IppiSize roi, Color color)
        {
            // Channel order B, G, R, A matches the 32bpp pixel layout. Values stay in the 0 to 255
            // range, not 0 to 1.
            var c = stackalloc float[] { color.B, color.G, color.R, color.A };
            // Fills every pixel of roi, with stride measured in bytes of the target buffer.
            Interop::IntelPerformancePrimitives.ippiSet_32f_C4R(c, p, stride, roi);
        }

        /// <summary>
        /// Sets the color for the specified <see cref="Bitmap"/>.
        /// </summary>
        /// <param name="p">A pointer to the first pixel in the bitmap.</param>
        /// <param name="stride">The row stride, in bytes, of the bitmap.</param>
        /// <param name="roi">The region of interest.</param>
        /// <param name="color">The color.</param>
        protected unsafe static void SetColor(byte* p, int stride, Interop::IppiSize roi, Color color)
        {
            var color32 = stackalloc byte[4] { color.B, color.G, color.R, color.A };
            Interop::IntelPerformancePrimitives.ippiSet_8u_C4R(color32, p, stride, roi);
        }

        /// <summary>
        /// Sets the color for the specified <see cref="Bitmap"/>.
        /// </summary>
        /// <param name="p">A pointer to the first pixel in the bitmap.</param>
        /// <param name="stride">The row stride, in bytes, of the bitmap.</param>
        /// <param name="roi">The region of interest.</param>
        /// <param name="color">The color.</param>
        protected unsafe static void SetColor(short* p, int stride, Interop::IppiSize roi, Color color)
        {
            // Each byte value is widened to short so that 16-bit arithmetic can hold sums above
            // 255.
            var color64 = stackalloc short[4] { color.B, color.G, color.R, color.A };
            Interop::IntelPerformancePrimitives.ippiSet_16s_C4R(color64, p, stride, roi);
        }
        #endregion
    }
}
