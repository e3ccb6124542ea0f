namespace Zaldaren.Text
{
    /// <summary>
    /// Extension methods for <see cref="IImageGlyph"/> objects.
    /// </summary>
    public static class ImageGlyphExtensions
    {
        /// <summary>
        /// Determines whether this image is empty.
        /// </summary>
        /// <param name="imageGlyph">The image glyph.</param>
        /// <returns>
        ///   <c>true</c> if [is empty] [the specified image glyph]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsEmpty(this IImageGlyph imageGlyph)
        {
            // Only a null image counts as empty; a zero Size with a non-null image does not.
            return imageGlyph.Image == null;
        }
    }
}
