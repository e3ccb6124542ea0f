// Plain stand-in for the natively compiled half of the GDI/Uniscribe text engine: a run's shaping with one
// glyph per character (the character itself as glyph, cluster = character), no Uniscribe ScriptShape.
// A glyph is missing where the character is NUL, the only one the stand-in cannot draw.
namespace Zaldaren.Text.Platform
{
    internal unsafe partial class ScriptShaping
    {
        public ScriptShaping(LayoutFont font, GlyphData* glyphData, CharDataRange chars)
            : base(glyphData, new Range(0, 0))
        {
            this.font = new CountedReference<LayoutFont>(font);
            scriptSupported = true;
            count = chars.Count;
            Commit();
            var glyphs = Glyphs;
            for (var i = 0; i < count; i++)
            {
                glyphs[i] = chars.Chars[i];
            }
            firstMissingGlyph = NextMissingGlyph(0);
        }

        bool GlyphIsMissing(int i)
        {
            return Glyphs[i] == 0;
        }
    }
}
