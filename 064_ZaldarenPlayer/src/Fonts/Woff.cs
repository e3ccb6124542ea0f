/*
 * Builds a font's bytes, cut down to a chosen set of glyphs, for embedding in published output.
 * One constructor takes a ready character-to-glyph map and sets the cmap flag to true. The other
 * finds glyph indices for the given characters itself through a GDI font and sets that flag to
 * false. Both constructors look up matching DirectWrite font data, which decides whether the
 * DirectWrite path is tried at all. GetBytes tries DirectWrite first and falls back to GDI; if an
 * exception escapes, it reports the error silently and returns null.
 */
using Zaldaren.Configuration;
using Zaldaren.Drawing;
using Zaldaren.Drawing.DirectWrite;
using Zaldaren.Drawing.Text;
using static Zaldaren.Instances;
using Zaldaren.Player.Fonts.Diagnostics;
using Zaldaren.Runtime.InteropServices;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using FontStyle = System.Drawing.FontStyle;

namespace Zaldaren.Player.Fonts;

internal sealed class Woff
{
    private static readonly Regex InvalidFontFilenameChars = new("[ \\.'\"\\\\]");

    private readonly int charSet;
    private readonly System.Collections.Generic.IEnumerable<ushort> extraGlyphs;
    private readonly string fontName;
    private readonly FontStyle fontStyle;
    private readonly IFontTypefaceFactory fontTypefaceFactory;
    private readonly System.Collections.Generic.IDictionary<ushort, ushort> glyphMap;
    private readonly bool updateCmap;
    private readonly DirectWriteFontData dwFontData;

    /// <summary>
    /// Recomputed on every access as the union of the mapped glyph values and any extra glyphs. For
    /// example, map values {3, 5, 3} with extras {5, 9} give [3, 5, 9]. A null extras list counts
    /// as empty.
    /// </summary>
    private System.Collections.Generic.IList<ushort> GlyphIndices
        => glyphMap.Values.Union(extraGlyphs ?? Array.Empty<ushort>()).Distinct().ToArray();

    /// <summary>
    /// When DirectWrite data exists, its simulation flag decides. Otherwise the requested style's
    /// Italic flag is reported.
    /// </summary>
    public bool IsItalicSimulated
        => dwFontData?.SimulatedItalic ?? fontStyle.HasFlag(FontStyle.Italic);

    public bool IsBoldSimulated
        => dwFontData?.SimulatedBold ?? fontStyle.HasFlag(FontStyle.Bold);

    /// <summary>
    /// The caller's map is used as is, and updateCmap is set to true, which is passed on to
    /// TryGetBytes.
    /// </summary>
    public Woff(string fontName, FontStyle fontStyle, int charSet,
        System.Collections.Generic.IDictionary<ushort, ushort> glyphMap,
        IFontTypefaceFactory fontTypefaceFactory,
        bool? simulateBold, bool? simulateItalic,
        DirectWriteFontData directWriteFontData)
    {
        this.fontName = fontName;
        this.fontStyle = fontStyle;
        this.charSet = charSet;
        this.glyphMap = glyphMap;
        // A null factory is replaced by the default FontTypefaceFactory.
        this.fontTypefaceFactory = fontTypefaceFactory ?? new FontTypefaceFactory();
        updateCmap = true;
        // Font data passed in is used directly. Otherwise it is looked up with the optional bold
        // and italic simulation overrides, which are used only here.
        dwFontData = directWriteFontData ?? DirectWrite.GetMatchingFontData(fontName, fontStyle,
            simulateBold: simulateBold, simulateItalic: simulateItalic);
    }

    public Woff(string fontName, FontStyle fontStyle, int charSet, System.Collections.Generic.IEnumerable<char> charCodes,
        System.Collections.Generic.IEnumerable<ushort> extraGlyphs = null)
    {
        this.fontName = fontName;
        this.fontStyle = fontStyle;
        this.charSet = charSet;
        this.extraGlyphs = extraGlyphs;
        fontTypefaceFactory = new FontTypefaceFactory();
        // GetGlyphMap reads fontName, fontStyle and charSet, so those fields must be assigned
        // before this call.
        glyphMap = GetGlyphMap(charCodes);
        updateCmap = false;
        dwFontData = DirectWrite.GetMatchingFontData(fontName, fontStyle);
    }

    public void Save(ReadOnlySpan<byte> woffFileBytes, string woffFolder, string namePrefix = null)
    {
    }

    /// <summary>
    /// Never throws to the caller; any failure yields null, so callers must handle a null result. A
    /// FontValidationException gets the DirectWrite file path and face index attached when that
    /// data exists. Any other exception is wrapped with the font name.
    /// </summary>
    public byte[] GetBytes()
    {
        try
        {
            return GetBytesInternal();
        }
        catch (FontValidationException ex)
        {
            if (dwFontData != null)
            {
                ex.Data["FontFilePath"] = dwFontData.FilePath;
                ex.Data["FontFaceIndex"] = dwFontData.FaceIndex;
            }

            // The report is started and not awaited, so GetBytes returns at once.
            ErrorReporter.SendSilentlyAsync(ex).Forget();
            return null;
        }
        catch (Exception ex)
        {
            ErrorReporter.SendSilentlyAsync(new Exception("Failed to create WOFF data", ex)
            {
                Data = { ["FontName"] = fontName },
            }).Forget();
            return null;
        }
    }

    /// <summary>
    /// Without DirectWrite data, GDI is used with the constructor's name, style and charset. With
    /// it, a null DirectWrite result falls through to GDI using the DirectWrite family name and
    /// published style.
    /// </summary>
    private byte[] GetBytesInternal()
    {
        if (dwFontData == null)
        {
            return GetBytesFromGdi(fontName, fontStyle, charSet);
        }

        return GetBytesFromDirectWrite(dwFontData) ?? GetBytesFromGdi(dwFontData);
    }

    /// <summary>
    /// A Win32Exception yields null with no report, so the caller falls back to GDI. An
    /// OutOfProcessException is reported first and also yields null. Exceptions from
    /// CreateDirectWrite are not caught here and reach GetBytes.
    /// </summary>
    private byte[] GetBytesFromDirectWrite(DirectWriteFontData dWriteFontData)
    {
        var typeface = fontTypefaceFactory.CreateDirectWrite(dWriteFontData);
        try
        {
            return typeface.TryGetBytes(GlyphIndices, glyphMap, updateCmap);
        }
        catch (Win32Exception)
        {
            return null;
        }
        catch (OutOfProcessException ex)
        {
            ErrorReporter.SendSilentlyAsync(ex).Forget();
            return null;
        }
    }

    private byte[] GetBytesFromGdi(DirectWriteFontData dWriteFontData)
    {
        // The GDI family name is preferred, then the constructor's font name. If both are empty,
        // the method returns null without trying GDI.
        string gdiFamilyName = dWriteFontData.GdiFamilyName;
        if (string.IsNullOrEmpty(gdiFamilyName))
        {
            gdiFamilyName = fontName;
        }

        if (!string.IsNullOrEmpty(gdiFamilyName))
        {
            // The style comes from the DirectWrite data, while the charset is still the one given
            // to the constructor.
            return GetBytesFromGdi(gdiFamilyName, GetPublishedStyle(dWriteFontData), charSet);
        }

        return null;
    }

    /// <summary>
    /// Nothing is caught here; exceptions propagate to GetBytes.
    /// </summary>
    private byte[] GetBytesFromGdi(string fontNameOrFamily, FontStyle style, int characterSet)
    {
        var typeface = fontTypefaceFactory.CreateGdi(fontNameOrFamily, style, characterSet);
        return typeface.TryGetBytes(GlyphIndices, glyphMap, updateCmap);
    }

    private System.Collections.Generic.IDictionary<ushort, ushort> GetGlyphMap(System.Collections.Generic.IEnumerable<char> charCodes)
    {
        var glyphMap = new System.Collections.Generic.Dictionary<ushort, ushort>();
        // The GDI font handle is disposed when the method returns.
        using var fontHandle = new GdiFont(fontName, 12f, fontStyle,
            gdiCharSet: charSet,
            quality: FontQuality.ClearTypeNatural,
            mapMode: MapMode.Text);

        // Duplicate characters are looked up only once. Characters the font has no glyph for are
        // left out of the map without notice. Each char is widened to a ushort key.
        foreach (char charCode in charCodes.Distinct())
        {
            if (fontHandle.TryGetGlyphIndexFromCharCode(charCode, out var glyphIndex))
            {
                glyphMap[charCode] = glyphIndex;
            }
        }

        return glyphMap;
    }

    /// <summary>
    /// Converts the DirectWrite style to a GDI style and adds Bold when the OpenType weight is at
    /// least Bold's (700). A weight of 800 gains Bold; 600 does not.
    /// </summary>
    private static FontStyle GetPublishedStyle(DirectWriteFontData fontData)
    {
        var style = fontData.Style.ToGdiFontStyle();
        if (fontData.OpenTypeWeight >= FontWeights.Bold.ToOpenTypeWeight())
        {
            style |= FontStyle.Bold;
        }

        return style;
    }
}
