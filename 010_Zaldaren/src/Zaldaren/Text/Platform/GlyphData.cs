// Plain stand-in for the natively compiled half of the GDI/Uniscribe text engine: a line's glyph buffer.
// Runs take consecutive stretches of it (GlyphDataRange.Allocate); each glyph has an advance in device
// pixels. The stand-in's glyph is the character itself (no font glyph indices).
namespace Zaldaren.Text.Platform
{
    public unsafe struct GlyphData
    {
        public ushort* Glyphs;
        public int* Advances;
        public int Count;
        public int Capacity;

        internal static GlyphData* Create()
        {
            var data = (GlyphData*)Module1.@new((uint)sizeof(GlyphData));
            *data = default;
            return data;
        }

        /// <summary>Takes count more glyphs at the end and answers where they start.</summary>
        internal static int Allocate(GlyphData* data, int count)
        {
            var offset = data->Count;
            var needed = offset + count;
            if (needed > data->Capacity)
            {
                var capacity = System.Math.Max(needed, data->Capacity * 2 + 16);
                var glyphs = (ushort*)Module1.@new((uint)(sizeof(ushort) * capacity));
                var advances = (int*)Module1.@new((uint)(sizeof(int) * capacity));
                for (var i = 0; i < offset; i++)
                {
                    glyphs[i] = data->Glyphs[i];
                    advances[i] = data->Advances[i];
                }
                Module1.delete(data->Glyphs);
                Module1.delete(data->Advances);
                data->Glyphs = glyphs;
                data->Advances = advances;
                data->Capacity = capacity;
            }
            data->Count = needed;
            return offset;
        }
    }
}
