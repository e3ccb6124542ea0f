/*
 * Produces WOFF bytes for an installed font chosen by family, GDI style and character set.
 * TryGetBytes creates the GDI font, selects it into a screen device context and pulls the complete
 * font file from GDI. It then either converts the file directly or rebuilds its cmap through
 * FontReader before converting. TrySaveTypeface always throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Drawing.Text;
using Zaldaren.Runtime.InteropServices;
using FontStyle = System.Drawing.FontStyle;

namespace Zaldaren.Player.Fonts;

public sealed class GdiFontTypeface : IFontTypeface
{
    private readonly FontStyle style;
    private readonly int charSet;
    private readonly string familyName;

    public GdiFontTypeface(string familyName, FontStyle style, int charSet)
    {
        this.familyName = familyName;
        this.style = style;
        this.charSet = charSet;
    }

    public string TrySaveTypeface(string woffFolder, string targetFileName, IList<ushort> glyphIndices, IDictionary<ushort, ushort> glyphMap)
    {
        throw new NotSupportedException();
    }

    public byte[] TryGetBytes(IList<ushort> glyphIndices, IDictionary<ushort, ushort> glyphMap, bool updateCmap)
    {
        using (var gdi = new GdiFont(familyName, 12f, style, charSet, FontQuality.ClearType))
        {
            var gdc = user32.GetDC(IntPtr.Zero);

            // select the font into the device context
            var gdiObject = gdi32.SelectObject(gdc, gdi.Handle);

            try
            {
                // Table tag 0 and offset 0 ask for the whole font file; this first call, with no
                // buffer, only returns the size, and 0 or uint.MaxValue means no data or failure,
                // giving null.
                var gdiFontDataSize = gdi32.GetFontData(gdc, 0, 0, null, 0);
                if (gdiFontDataSize == 0 || gdiFontDataSize == uint.MaxValue)
                {
                    return null;
                }

                var bytes = new byte[gdiFontDataSize];

                gdi32.GetFontData(gdc, 0, 0, bytes, gdiFontDataSize);


                if (glyphMap == null)
                {
                    return WoffGenerator.ConvertSubfontToWoff(bytes);
                }

                var reader = new FontReader(gdi.FullName, bytes);
                // A font that already has a Windows Unicode cmap is converted as is unless a new
                // cmap is forced.
                if (!updateCmap && reader.HasUnicodeCmap())
                {
                    return WoffGenerator.ConvertSubfontToWoff(bytes);
                }

                reader.UpdateCmap(glyphMap);
                // Save also drops the GDEF, GSUB and GPOS tables from the rebuilt font.
                bytes = reader.Save();
                return WoffGenerator.ConvertSubfontToWoff(bytes);
            }
            finally
            {
                // restore the previously selected object
                gdi32.SelectObject(gdc, gdiObject);
                // release the device context
                user32.ReleaseDC(IntPtr.Zero, gdc);
            }
        }
    }
}
