// Plain stand-in for the natively compiled half of the GDI/Uniscribe text engine: the members of
// GlyphDataRange that take, read and give back glyphs of a line's glyph buffer.
namespace Zaldaren.Text.Platform
{
    public unsafe partial class GlyphDataRange
    {
        public GlyphDataRange()
        {
        }

        public GlyphDataRange(GlyphData* data, Range range)
        {
            this.data = data;
            this.range = range;
        }

        public GlyphData* Data => data;

        /// <summary>The range's first glyph.</summary>
        public ushort* Glyphs => data->Glyphs + range.Begin;

        /// <summary>The range's first advance.</summary>
        public int* Advances => data->Advances + range.Begin;

        /// <summary>Takes count glyphs at the end of the buffer for this range.</summary>
        public void Allocate(int count)
        {
            var offset = GlyphData.Allocate(data, count);
            range = new Range(offset, offset + count);
        }

        /// <summary>Gives the glyphs back when they are the last ones taken from the buffer.</summary>
        public void Deallocate()
        {
            if (data != null && range.Length > 0 && range.End == data->Count)
            {
                data->Count = range.Begin;
            }
        }
    }
}
