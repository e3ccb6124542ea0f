/*
 * Pairs a character range with a glyph range; both are set once in the constructor and exposed
 * read-only.
 */
namespace Zaldaren.Text.Platform.DirectWrite
{
    internal struct CharClusterInfo
    {
        public Range CharRange { get; }
        public Range GlyphRange { get; }

        public CharClusterInfo(Range charRange, Range glyphRange)
        {
            this.CharRange = charRange;
            this.GlyphRange = glyphRange;
        }
    }
}
