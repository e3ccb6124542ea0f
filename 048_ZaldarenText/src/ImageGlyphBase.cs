using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Zaldaren.Text
{
    /// <summary>
    /// Represents a texture coordinate with the source image of the glyph.
    /// </summary>
    /// <seealso cref="Zaldaren.Text.IImageGlyph" />
    /// <seealso cref="System.IEquatable{Zaldaren.Text.IImageGlyph}" />
    [Serializable]
    public abstract class ImageGlyphBase : IImageGlyph, IEquatable<IImageGlyph>
    {
        /// <summary>
        /// Native memcmp compares locked pixel buffers in one call instead of reading pixels one by
        /// one.
        /// </summary>
        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int memcmp(IntPtr b1, IntPtr b2, UIntPtr count);

        /// <inheritdoc/>
        public abstract Image Image { get; }

        /// <inheritdoc/>
        public abstract Size Size { get; }

        /// <inheritdoc/>
        public IImageGlyph Scaled(float scale) => new ImageGlyph(Image, new Size((int) Math.Ceiling(scale * Size.Width), (int) Math.Ceiling(scale * Size.Height)));

        /// <summary>
        /// Pixel comparison; images of a type other than Bitmap compare equal only when they are
        /// the same object.
        /// </summary>
        private static bool Equals(Image image1, Image image2)
        {
            if (ReferenceEquals(image1, image2)) return true;
            if (image1 is null || image2 is null) return false;
            if (image1.Size != image2.Size) return false;
            if (image1 is Bitmap bitmap1 && image2 is Bitmap bitmap2)
            {
                var rect = new Rectangle(Point.Empty, bitmap1.Size);
                // Both bitmaps are locked in the same 32bpp ARGB format so their buffers share
                // layout and stride and can be compared byte by byte.
                var data1 = bitmap1.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                var data2 = bitmap2.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                // Stride can be negative for bottom-up bitmaps, so its absolute value times the
                // height gives the buffer length; for example 10x4 pixels gives 40 x 4 = 160
                // bytes.
                var result = memcmp(data1.Scan0, data2.Scan0, new UIntPtr((uint) Math.Abs(data1.Stride * data1.Height)));
                // Unlocks in reverse order; both locks must be released before returning.
                bitmap2.UnlockBits(data2);
                bitmap1.UnlockBits(data1);
                return result == 0;
            }

            return ReferenceEquals(image1, image2);
        }

        /// <summary>
        /// Returns whether this object is equal to another.
        /// </summary>
        /// <param name="other">The object to compare to.</param>
        public bool Equals(IImageGlyph other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            return Equals(Image, other.Image) && Equals(Size, other.Size);
        }

        public override bool Equals(object obj) => Equals(obj as IImageGlyph);

        public override int GetHashCode()
        {
            unchecked
            {
                // Hashes the image dimensions, so glyphs whose images are equal only by pixels
                // hash the same.
                return ((Image != null ? Image.Size.GetHashCode() : 0) * 397) ^ Size.GetHashCode();
            }
        }
    }
}
