/*
 * Turns characters of a GDI font into SWF glyphs (outline shapes, advances multiplied by 20, and
 * the code point each glyph stands for) and copies the font's kerning pairs into a DefineFont2.
 * GetGlyphOutline selects the font into a temporary memory DC. It then uses the MultiLanguage
 * font-link interface to check whether the font covers the character's code pages, and if not,
 * selects a mapped fallback font. The outline is then read with GetGlyphOutlineW from whichever
 * font is selected, and an empty result triggers one retry with the default Unicode font. DCs,
 * mapped fonts and the COM object are released in finally blocks.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using Zaldaren.SwfSource;
using Zaldaren.SwfSource.Tags.Fonts;
using Zaldaren.SwfSource.Tags.Shapes;
using Zaldaren.Drawing.Text;
using Zaldaren.MemoryManagement.Platform;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Text;
using MultiLanguage;
using Otm = MultiLanguage.IMLangFontLink2;
using Mum = MultiLanguage.CMultiLanguageClass;

using Rec = Zaldaren.SwfSource.Tags.Shapes.Shape;

namespace Zaldaren.AxInterop.ShockwaveFlashObjects.SwfSource.Tags.Fonts;
public sealed class FontUtility {
    /// <summary>
    /// Result of GetGlyphOutline: the outline, the advance multiplied by 20, and the name of the
    /// font that actually supplied the glyph.
    /// </summary>
    public sealed class GlyphInfo {
        public Rec Shape;
        public int Advance;
        public string ActualFont;
    }
    /// <summary>
    /// Field layout mirrors GDI's KERNINGPAIR so GetKerningPairs can fill an array of it directly.
    /// </summary>
    private struct KERNINGPAIR {
        public ushort wFirst;
        public ushort wSecond;
        public int iKernAmount;

        public KERNINGPAIR(ushort wFirst, ushort wSecond, int iKernAmount) {
            this.wFirst = wFirst;
            this.wSecond = wSecond;
            this.iKernAmount = iKernAmount;
        }

        public override string ToString() {
            return $"{{First={wFirst}, Second={wSecond}, Amount={iKernAmount}}}";
        }
    }

    /// <summary>
    /// Characters below this code, and whitespace, get an empty shape and no outline lookup.
    /// </summary>
    private const int SpaceCharCode = 32;
#pragma warning disable IDE0060 // Remove unused parameter
    [DllImport("gdi32.dll", CharSet = CharSet.Unicode)]
    internal static extern int GetGlyphOutlineW(
            IntPtr hdc, // handle to DC
            int uChar, // character to query
            int fuFormat, // output format
            out GLYPHMETRICS lpgm, // pointer to structure for metrics
            int cbBuffer, // size of buffer for data
            IntPtr lpBuffer, // pointer to buffer for data
            ref MAT2 lpmat2);

    [DllImport("gdi32.dll", CharSet = CharSet.Unicode)]
    internal static extern IntPtr SelectObject(
        IntPtr hDC,
        IntPtr hObject
    );

    [DllImport("gdi32.dll", CharSet = CharSet.Unicode)]
    private static extern bool DeleteObject(
        IntPtr hDc
     );

    [DllImport("gdi32.dll")]
    private static extern uint GetKerningPairs(IntPtr hdc, uint nNumPairs,
       [Out] KERNINGPAIR[] lpkrnpair);

    public enum METRICSFORMAT {
        GGO_NATIVE = 2,
        GGO_GLYPH_INDEX = 128,
    }

    /// <summary>
    /// GDI 16.16 fixed-point number: fract is the fractional part and value the integer part; the
    /// conversions below read value only.
    /// </summary>
    public struct FIXED {
        public short fract;
        public short value;
    }

    /// <summary>
    /// Transform passed to GetGlyphOutlineW; AddGlyphOutline sets it to the identity.
    /// </summary>
    public struct MAT2 {
        [MarshalAs(UnmanagedType.Struct)]
        public FIXED eM11;
        [MarshalAs(UnmanagedType.Struct)]
        public FIXED eM12;
        [MarshalAs(UnmanagedType.Struct)]
        public FIXED eM21;
        [MarshalAs(UnmanagedType.Struct)]
        public FIXED eM22;

    }

    public struct GLYPHMETRICS {
        public int gmBlackBoxX;
        public int gmBlackBoxY;
        [MarshalAs(UnmanagedType.Struct)]
        public POINTFX gmptGlyphOrigin;
        public short gmCellIncX;
        public short gmCellIncY;
    }

    public enum CURVETYPE {
        TT_PRIM_LINE = 1
    }

    public struct POINTFX {
        [MarshalAs(UnmanagedType.Struct)]
        public FIXED x;
        [MarshalAs(UnmanagedType.Struct)]
        public FIXED y;
    }

    /// <summary>
    /// Header of one closed contour in the native outline buffer; cb is the contour's total byte
    /// size including this header.
    /// </summary>
    public struct TTPOLYGONHEADER {
        public int cb;
        public int dwType;
        [MarshalAs(UnmanagedType.Struct)]
        public POINTFX pfxStart;
    }

    /// <summary>
    /// Header of one run of cpfx points inside a contour; wType tells line runs from spline runs.
    /// </summary>
    public struct TTPOLYCURVEHEADER {
        public short wType;
        public short cpfx;
    }
#pragma warning restore IDE0060 // Remove unused parameter

    /// <summary>
    /// Divides the cell metrics by 2048, so a cell ascent of 1854 gives about 0.905.
    /// </summary>
    public static void GetAscentDescent(GdiFont font, out double swfAscent, out double swfDescent) {
        double descent = font.GetCellDescent(font.Style);
        double ascent = font.GetCellAscent(font.Style);

        swfDescent = descent / 2048d;
        swfAscent = ascent / 2048d;
    }

    /// <summary>
    /// Clamps instead of wrapping: 40000 becomes 32767 and -40000 becomes -32768.
    /// </summary>
    private static short ToShort(int value) {
        if (value < short.MinValue) return short.MinValue;
        if (value > short.MaxValue) return short.MaxValue;
        return (short)value;
    }

    /// <summary>
    /// A glyphIndex of 0 means c is looked up as a character; any other value is passed to GDI as a
    /// glyph index and skips font mapping and the Unicode fallback.
    /// </summary>
    public static GlyphInfo GetGlyphOutline(GdiFont font, char c, char glyphIndex = '\0') {
        var hFont = font.Handle;

        GlyphInfo glyphInfo = new GlyphInfo();

        Rec shape = new Rec();

        // Whitespace and control characters have no outline, so only the advance is measured, on a
        // DC of its own.
        if (char.IsWhiteSpace(c) || c < SpaceCharCode) {
            glyphInfo.Shape = shape;
            glyphInfo.Advance = GetGlyphAdvance(hFont, c);
            glyphInfo.ActualFont = font.Name;
            return glyphInfo;
        }

        var hdc = gdi32.CreateCompatibleDC(IntPtr.Zero);
        var oldHFont = SelectObject(hdc, hFont);
        var hMappedFont = IntPtr.Zero;

        Otm fml2 = new Mum();

        try {
            // Code pages are looked up once per font and cached on it.
            if (!font.CodePages.HasValue) {
                fml2.GetFontCodePages(hdc, hFont, out uint codePages);
                font.CodePages = codePages;
            }

            uint fontCodePages = font.CodePages.Value;

            fml2.GetCharCodePages(c, out uint charCodePages);

            // Font linking runs only for character lookups where both the character's and the
            // font's code pages are known; otherwise the else branch measures with the font as
            // given.
            if (glyphIndex == 0 && charCodePages != 0 && fontCodePages != 0) {
                // The font covers the character when their code-page masks share a bit.
                if ((fontCodePages & charCodePages) != 0) {
                    glyphInfo.ActualFont = font.Name;
                    glyphInfo.Advance = GetGlyphAdvanceFromHdc(hdc, c);
                }

                // An advance of 0, from no coverage or a zero-width result, triggers mapping to a
                // font that covers the character's code pages; if MapFont throws, UniscribeHelper
                // picks one instead.
                if (glyphInfo.Advance == 0) {
                    try {
                        fml2.MapFont(hdc, charCodePages, 0, out hMappedFont);
                    } catch {
                        hMappedFont = UniscribeHelper.MapFont(c, oldHFont);
                    }
                    if (hMappedFont != IntPtr.Zero) {
                        // The mapped font stays selected, so AddGlyphOutline below reads the
                        // outline from it rather than from the requested font.
                        SelectObject(hdc, hMappedFont);
                        using (System.Drawing.Font fnt = System.Drawing.Font.FromHfont(hMappedFont)) {
                            glyphInfo.ActualFont = fnt.Name;
                            glyphInfo.Advance = GetGlyphAdvanceFromHdc(hdc, c);
                        }
                    }
                }
            } else {
                glyphInfo.ActualFont = font.Name;
                glyphInfo.Advance = GetGlyphAdvanceFromHdc(hdc, glyphIndex > 0 ? glyphIndex : c, glyphIndex > 0);
            }

            // When the outline fails for a character, retry once with the default Unicode font,
            // unless this already is that font or c is private-use. The font-name check stops
            // further recursion, and this call's finally still runs before the fallback result is
            // returned.
            if (!AddGlyphOutline(hdc, font, glyphIndex > 0 ? glyphIndex : c, glyphIndex > 0, shape) && glyphIndex == 0) {
                if (font.Name != Zaldaren.Drawing.Text.Fonts.DefaultUnicodeFont && char.GetUnicodeCategory(c) != UnicodeCategory.PrivateUse) {
                    using GdiFont unicodeFont = new GdiFont(Zaldaren.Drawing.Text.Fonts.DefaultUnicodeFont, font.SizeInPoints, font.Style, 1, FontQuality.CLEARTYPE_NATURAL, MapMode.MM_TEXT, FontPrecision.OUT_TT_PRECIS);
                    return GetGlyphOutline(unicodeFont, c);
                }
            }
        } finally {
            // Restores the original font before deleting the DC; the mapped font is released and
            // the mapping reset only when one was created.
            if (oldHFont != IntPtr.Zero)
                _ = SelectObject(hdc, oldHFont);
            if (hMappedFont != IntPtr.Zero) {
                fml2.ReleaseFont(hMappedFont);
                fml2.ResetFontMapping();
            }

            _ = gdi32.DeleteDC(hdc);
            _ = Marshal.FinalReleaseComObject(fml2);
        }

        // Reached when the outline succeeded or no fallback applied; in the latter case the shape
        // stays empty.
        glyphInfo.Shape = shape;
        return glyphInfo;
    }

    /// <summary>
    /// Appends the glyph's native outline to shape as a move to each contour's start, followed by
    /// edges relative to the previous point; returns false when GDI gives no outline data.
    /// </summary>
    private static bool AddGlyphOutline(nint hdc, GdiFont font, char c, bool isGlyphIndex, Shape shape) {
        MAT2 mat2 = default;
        int cbBuffer;
        // Identity transform: only the integer parts are set and the fractions stay 0.
        mat2.eM11.value = 1;
        mat2.eM12.value = 0;
        mat2.eM21.value = 0;
        mat2.eM22.value = 1;

        // The first call, with a zero-size buffer, only asks for the needed size.
        cbBuffer = GetGlyphOutlineW(hdc, c, (int)METRICSFORMAT.GGO_NATIVE | (isGlyphIndex ? (int)METRICSFORMAT.GGO_GLYPH_INDEX : 0),
            out var gm, 0, IntPtr.Zero, ref mat2);

        if (cbBuffer <= 0)
            return false;

        // Allocates twice the reported size, then the second call fetches the outline into it.
        using (MemoryAllocation ma = new MemoryAllocation((uint)(cbBuffer * 2))) {
            if (GetGlyphOutlineW(hdc, c, (int)METRICSFORMAT.GGO_NATIVE | (isGlyphIndex ? (int)METRICSFORMAT.GGO_GLYPH_INDEX : 0),
                out gm, cbBuffer, ma, ref mat2) <= 0)
                return false;

            //buffer length and offset
            int tpoly_pos = 0, tpoly_len = 0;
            int curv_len = 0, array_len = 0;

            tpoly_len = Marshal.SizeOf<TTPOLYGONHEADER>();
            curv_len = Marshal.SizeOf<TTPOLYCURVEHEADER>();
            array_len = Marshal.SizeOf<POINTFX>();

            while (tpoly_pos < cbBuffer) {
                TTPOLYGONHEADER tpoly = Marshal.PtrToStructure<TTPOLYGONHEADER>(ma + tpoly_pos);

                // Coordinates keep only the integer part, are multiplied by 20 and have y negated,
                // so a point at (3, 5) becomes (60, -100).
                short startX = ToShort(tpoly.pfxStart.x.value * 20);
                short startY = ToShort(-tpoly.pfxStart.y.value * 20);
                short lastX = startX, lastY = startY;
                // Each contour begins with a move record selecting DefineFont.FontFace as fill,
                // the one fill style DefineFont2 puts in the context.
                var record = new ShapeRecordChange(new Point(lastX, lastY)) { FillStyle1 = DefineFont.FontFace, ChangeFillStyle1 = true };
                shape.Records.Add(record);
                // tpoly.cb covers the header and all its curve records, so this is where the next
                // contour starts.
                int tpolyEnd = tpoly_pos + tpoly.cb;

                tpoly_pos += tpoly_len; // skip header
                while (tpoly_pos < tpolyEnd) {
                    TTPOLYCURVEHEADER curvHdr = Marshal.PtrToStructure<TTPOLYCURVEHEADER>(ma + tpoly_pos);

                    tpoly_pos += curv_len;

                    POINTFX[] points = new POINTFX[curvHdr.cpfx];
                    for (int i = 0; i < curvHdr.cpfx; i++) {
                        points[i] = Marshal.PtrToStructure<POINTFX>(ma + tpoly_pos);
                        tpoly_pos += array_len;
                    }

                    // Line runs add one straight edge per point, each as a delta from the previous
                    // point.
                    if (curvHdr.wType == (int)CURVETYPE.TT_PRIM_LINE) {
                        for (int i = 0; i < curvHdr.cpfx; i++) {
                            short x = ToShort(points[i].x.value * 20);
                            short y = ToShort(-points[i].y.value * 20);
                            shape.Records.Add(new ShapeRecordStraight(new Size(x - lastX, y - lastY)));
                            lastX = x;
                            lastY = y;
                        }
                    } else {
                        // Any other run type is treated as a quadratic spline: each point except
                        // the last becomes a control point, and the anchor is the midpoint to the
                        // next point, or the final point itself for the last pair. For points A,
                        // B, C this gives control A with anchor midpoint(A, B), then control B
                        // with anchor C.
                        for (int i = 0; i < curvHdr.cpfx - 1; i++) {
                            POINTFX pfx1 = points[i], pfx2 = points[i + 1];

                            short subStartX = ToShort(pfx1.x.value * 20), subControlX, subEndX;
                            short subStartY = ToShort(-pfx1.y.value * 20), subControlY, subEndY;

                            //the next point isn't just a quadratic off point,
                            //but another one on the curve

                            if (i < curvHdr.cpfx - 2) {
                                subControlX = ToShort((pfx1.x.value + pfx2.x.value) * 20 / 2);
                                subControlY = ToShort((-(pfx1.y.value + pfx2.y.value) * 20) / 2);
                                subEndX = subControlX;
                                subEndY = subControlY;
                            }
                            //the next point is the last point so use it
                            else {
                                subControlX = ToShort(pfx2.x.value * 20);
                                subControlY = ToShort(-pfx2.y.value * 20);
                                subEndX = subControlX;
                                subEndY = subControlY;
                            }

                            // The first delta goes from the current position to the control point
                            // and the second from the control point to the anchor, which becomes
                            // the new position.
                            shape.Records.Add(new ShapeRecordCurved(new Size(subStartX - lastX, subStartY - lastY),
                                                                    new Size(subControlX - subStartX, subControlY - subStartY)));
                            lastX = subEndX;
                            lastY = subEndY;
                        }
                    }
                }

                // Closes the contour with a straight edge back to its start when the last point
                // did not land there.
                if (lastX != startX || lastY != startY)
                    shape.Records.Add(new ShapeRecordStraight(new Size(startX - lastX, startY - lastY)));
            }
        }

        return true;
    }

    /// <summary>
    /// Scales the advance by 20 and truncates to short, so 7.5 becomes 150.
    /// </summary>
    private static short GetGlyphAdvanceFromHdc(IntPtr hdc, char c, bool isGlyphIndex = false) {
        return (short)(FontAdvances.GetGlyphAdvance(hdc, c, isGlyphIndex) * 20f);
    }

    /// <summary>
    /// Measures with a short-lived DC for callers that have only a font handle.
    /// </summary>
    private static short GetGlyphAdvance(IntPtr hFont, char c) {
        // Create a compatible DC for measurement
        var hdc = gdi32.CreateCompatibleDC(IntPtr.Zero);
        var oldHFont = SelectObject(hdc, hFont);

        try {
            return GetGlyphAdvanceFromHdc(hdc, c);
        } finally {
            _ = SelectObject(hdc, oldHFont);
            _ = gdi32.DeleteDC(hdc);
        }
    }

    /// <summary>
    /// With all set, every pair GDI reports is added. Otherwise a pair is added only if both
    /// characters are in the glyph table and no pair with the same two characters is present yet;
    /// Kerning equality ignores the adjustment.
    /// </summary>
    public static void FillKerning(DefineFont2 df2, GdiFont fontToUse, bool all) {
        IntPtr hdc = gdi32.CreateCompatibleDC(IntPtr.Zero);
        // This handle is created here and deleted in the finally block.
        IntPtr fontHandle = fontToUse.CreateFont();

        IntPtr oldFontHandle = SelectObject(hdc, fontHandle);

        try {

            // A zero count with no buffer returns the number of pairs; the second call then fills
            // the array.
            uint numPairs = GetKerningPairs(hdc, 0, null);

            KERNINGPAIR[] kerningPairs = new KERNINGPAIR[numPairs];

            _ = GetKerningPairs(hdc, numPairs, kerningPairs);

            foreach (KERNINGPAIR kerningPair in kerningPairs) {
                // Kerning amounts are multiplied by 20, like advances.
                Kerning kerning = new Kerning((char)kerningPair.wFirst, (char)kerningPair.wSecond,
                                              (short)(kerningPair.iKernAmount * 20));
                if (all || (!df2.Kerning.Contains(kerning) && df2.GlyphTable.Contains(kerning.First) &&
                   df2.GlyphTable.Contains(kerning.Second))) {
                    df2.Kerning.Add(kerning);
                }
            }
        } finally {
            //deselect the font
            _ = SelectObject(hdc, oldFontHandle);

            //delete the font
            _ = DeleteObject(fontHandle);

            _ = gdi32.DeleteDC(hdc);
        }
    }


    /// <summary>
    /// The code point is c normally. With a glyph index it is actualCodePoint, replaced by the
    /// font's reverse lookup from the glyph index when that succeeds.
    /// </summary>
    public static Glyph GetGlyph(GdiFont font, char c, char glyphIndex, char actualCodePoint) {
        Glyph glyph = new Glyph();
        var glyphInfo = GetGlyphOutline(font, c, glyphIndex);
        glyph.Shape = glyphInfo.Shape;
        glyph.Advance = (short)glyphInfo.Advance;

        char codePoint = c;

        //if using a glyph index, try to get the code point
        if (glyphIndex != ((char)0)) {
            //c is a glyph index
            codePoint = actualCodePoint;

            if (font.TryGetCharFromGlyphIndex(glyphIndex, out char tmpCh)) {
                codePoint = tmpCh;
            }
        }

        glyph.charCode = codePoint;

        return glyph;
    }

    /// <summary>
    /// Keys the table by c; a c already present makes the underlying dictionary throw.
    /// </summary>
    public static void AddGlyph(DefineFont font, GdiFont nativeFont, char c, char glyphIndex = '\0', char actualCodePoint = '\0') {
        font.GlyphTable.Add(c, GetGlyph(nativeFont, c, glyphIndex, actualCodePoint));
    }
}
