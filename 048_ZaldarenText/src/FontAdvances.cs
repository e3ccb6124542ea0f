using System;
using System.Runtime.InteropServices;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Text
{
    /// <summary>
    /// The ABC widths and advance of one character, or of one glyph index, in the font selected
    /// into a device context. The advance is A + B + C.
    /// </summary>
    public static class FontAdvances
    {
        public static float GetGlyphAdvance(IntPtr hdc, char glyph, bool glyphIndex)
        {
            var abc = GetGlyphAbcWidths(hdc, glyph, glyphIndex);
            return abc.A + abc.B + abc.C;
        }

        public static ABCFLOAT GetGlyphAbcWidths(IntPtr hdc, char glyph, bool glyphIndex)
        {
            if (glyphIndex)
            {
                var abc = new ABC[1];
                GetCharABCWidthsI(hdc, glyph, 1, null, abc);
                return new ABCFLOAT { A = abc[0].abcA, B = abc[0].abcB, C = abc[0].abcC };
            }

            var abcFloat = new ABCFLOAT[1];
            GetCharABCWidthsFloatW(hdc, glyph, glyph, abcFloat);
            return abcFloat[0];
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct ABC
        {
            public int abcA;
            public uint abcB;
            public int abcC;
        }

        [DllImport("gdi32.dll")]
        private static extern bool GetCharABCWidthsFloatW(IntPtr hdc, uint first, uint last, [Out] ABCFLOAT[] abc);

        [DllImport("gdi32.dll")]
        private static extern bool GetCharABCWidthsI(IntPtr hdc, uint first, uint count, ushort[] glyphs, [Out] ABC[] abc);
    }
}
