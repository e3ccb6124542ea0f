using System;
using System.Drawing;
using JetBrains.Annotations;

namespace Zaldaren.Text
{
    /// <summary>
    /// Represents a texture coordinate with the source image of the glyph.
    /// </summary>
    /// <seealso cref="Zaldaren.Text.ImageGlyphBase" />
    [Serializable]
    public class ImageGlyph : ImageGlyphBase
    {
        /// <summary>
        /// The empty image glyph.
        /// </summary>
        [NotNull]
        public static readonly ImageGlyph Empty = new ImageGlyph(null, Size.Empty);

        /// <summary>
        /// Null only for Empty or when a caller passes null; IsEmpty tests this field.
        /// </summary>
        private readonly Image image;
        /// <summary>
        /// Size is kept apart from the image so a scaled glyph can reuse the same image at a
        /// different drawn size.
        /// </summary>
        private readonly Size size;

        /// <summary> Initializes a new instance of the <see cref="ImageGlyph"/> structure.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="size">The size.</param>
        public ImageGlyph([CanBeNull] Image image, Size size)
        {
            // No check against the image's own size, so the glyph may stretch the image when
            // drawn.
            this.image = image;
            this.size = size;
        }

        /// <summary> Initializes a new instance of the <see cref="ImageGlyph"/> structure.
        /// </summary>
        /// <param name="bitmap">The bitmap.</param>
        public ImageGlyph([NotNull] Image bitmap) : this(bitmap, bitmap.Size)
        {
        }

        /// <inheritdoc/>
        public override Image Image => image;

        /// <inheritdoc/>
        public override Size Size => size;
    }
}
