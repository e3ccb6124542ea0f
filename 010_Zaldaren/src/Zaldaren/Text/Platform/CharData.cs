// Plain stand-in for the natively compiled half of the GDI/Uniscribe text engine: a block's character
// buffer. It starts like a NativeCharSequence (characters, count); shaping writes each character's
// advance (one glyph per character) into Widths.
namespace Zaldaren.Text.Platform
{
    public unsafe struct CharData
    {
        public char* Chars;
        public int Count;
        public int* Widths;

        internal static CharData* Create(string text)
        {
            var data = (CharData*)Module1.@new((uint)sizeof(CharData));
            data->Count = text.Length;
            data->Chars = (char*)Module1.@new((uint)(sizeof(char) * (text.Length + 1)));
            data->Widths = (int*)Module1.@new((uint)(sizeof(int) * (text.Length + 1)));
            for (var i = 0; i < text.Length; i++)
            {
                data->Chars[i] = text[i];
                data->Widths[i] = 0;
            }
            data->Chars[text.Length] = '\0';
            return data;
        }
    }
}
