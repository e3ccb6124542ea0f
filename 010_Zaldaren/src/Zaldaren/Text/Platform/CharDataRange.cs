// Plain stand-in for the natively compiled half of the GDI/Uniscribe text engine: the members of
// CharDataRange that read the character buffer (one glyph per character, widths written by shaping).
namespace Zaldaren.Text.Platform
{
    public unsafe partial class CharDataRange
    {
        /// <summary>The range's first character.</summary>
        public char* Chars => data->Chars + range.Begin;

        /// <summary>
        /// The width from the range's start to the end of its character i; -1 gives 0.
        /// </summary>
        public int WidthAt(int i)
        {
            var width = 0;
            for (var j = 0; j <= i && j < range.Length; j++)
            {
                width += data->Widths[range.Begin + j];
            }
            return width;
        }

        /// <summary>
        /// The index where the trailing whitespace starts; Count when there is none.
        /// </summary>
        public int TrailingWhitespaceIndex
        {
            get
            {
                var index = range.Length;
                while (index > 0 && char.IsWhiteSpace(Chars[index - 1]))
                {
                    index--;
                }
                return index;
            }
        }
    }
}
