using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Zaldaren.Drawing.Text;

public partial class GdiFont
{
    /// <summary>
    /// The code pages the font covers, as MLang reports them; kept here once asked.
    /// </summary>
    public uint? CodePages { get; set; }

    /// <summary>
    /// True for a symbol font: one whose character set is the symbol set (SYMBOL_CHARSET, 2),
    /// whose glyphs stand for pictures rather than letters.
    /// </summary>
    public bool SymbolFont => GdiCharSet == 2;

    public int GetEmHeight(FontStyle style) => FontFamily.GetEmHeight(style);

    public int GetCellAscent(FontStyle style) => FontFamily.GetCellAscent(style);

    public int GetCellDescent(FontStyle style) => FontFamily.GetCellDescent(style);

    /// <summary>
    /// Ascent, descent and the leading between lines, in design units of the em square.
    /// </summary>
    public void GetEmSquareMetrics(FontStyle style, out int ascent, out int descent, out int leading)
    {
        ascent = FontFamily.GetCellAscent(style);
        descent = FontFamily.GetCellDescent(style);
        leading = FontFamily.GetLineSpacing(style) - ascent - descent;
    }

    /// <summary>
    /// The character the font draws with the glyph of the given index: the font's Unicode
    /// ranges are searched for a character that maps to it. False when none does, or when GDI
    /// cannot be asked.
    /// </summary>
    public bool TryGetCharFromGlyphIndex(int glyphIndex, out char c)
    {
        c = '\0';
        try
        {
            IntPtr hdc = CreateCompatibleDC(IntPtr.Zero);
            IntPtr old = SelectObject(hdc, Handle);
            try
            {
                uint size = GetFontUnicodeRanges(hdc, IntPtr.Zero);
                if (size == 0)
                {
                    return false;
                }
                IntPtr glyphSet = Marshal.AllocHGlobal((int)size);
                try
                {
                    GetFontUnicodeRanges(hdc, glyphSet);
                    // GLYPHSET: cbThis, flAccel, cGlyphsSupported, cRanges, then WCRANGE
                    // entries of a start character and a glyph count.
                    int ranges = Marshal.ReadInt32(glyphSet, 12);
                    var indices = new ushort[1];
                    for (int r = 0; r < ranges; r++)
                    {
                        IntPtr range = glyphSet + 16 + r * 4;
                        char start = (char)(ushort)Marshal.ReadInt16(range);
                        int count = (ushort)Marshal.ReadInt16(range, 2);
                        for (int i = 0; i < count; i++)
                        {
                            char candidate = (char)(start + i);
                            if (GetGlyphIndicesW(hdc, candidate.ToString(), 1, indices, 0) != uint.MaxValue && indices[0] == glyphIndex)
                            {
                                c = candidate;
                                return true;
                            }
                        }
                    }
                    return false;
                }
                finally
                {
                    Marshal.FreeHGlobal(glyphSet);
                }
            }
            finally
            {
                SelectObject(hdc, old);
                DeleteDC(hdc);
            }
        }
        catch (DllNotFoundException)
        {
            return false;
        }
        catch (EntryPointNotFoundException)
        {
            return false;
        }
    }

    public bool TryGetCharFromGlyphIndex(char glyphIndex, out char c) => TryGetCharFromGlyphIndex((int)glyphIndex, out c);

    /// <summary>
    /// The index of the glyph the font draws the character with. False when the font has no glyph
    /// for it, or when GDI cannot be asked.
    /// </summary>
    public bool TryGetGlyphIndexFromCharCode(char charCode, out ushort glyphIndex)
    {
        glyphIndex = 0;
        try
        {
            IntPtr hdc = CreateCompatibleDC(IntPtr.Zero);
            IntPtr old = SelectObject(hdc, Handle);
            try
            {
                var indices = new ushort[1];
                // GGI_MARK_NONEXISTING_GLYPHS: a character the font lacks comes back as 0xFFFF.
                if (GetGlyphIndicesW(hdc, charCode.ToString(), 1, indices, 1) == uint.MaxValue || indices[0] == 0xFFFF)
                {
                    return false;
                }
                glyphIndex = indices[0];
                return true;
            }
            finally
            {
                SelectObject(hdc, old);
                DeleteDC(hdc);
            }
        }
        catch (DllNotFoundException)
        {
            return false;
        }
        catch (EntryPointNotFoundException)
        {
            return false;
        }
    }

    [DllImport("gdi32.dll")]
    private static extern IntPtr CreateCompatibleDC(IntPtr hdc);

    [DllImport("gdi32.dll")]
    private static extern bool DeleteDC(IntPtr hdc);

    [DllImport("gdi32.dll")]
    private static extern IntPtr SelectObject(IntPtr hdc, IntPtr h);

    [DllImport("gdi32.dll")]
    private static extern uint GetFontUnicodeRanges(IntPtr hdc, IntPtr lpgs);

    [DllImport("gdi32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern uint GetGlyphIndicesW(IntPtr hdc, string lpstr, int c, [Out] ushort[] pgi, uint fl);
}
