/*
 * Builds a subset of a font described by DirectWriteFontData, converts it to WOFF, and either
 * returns the bytes or writes them to a folder. A feature flag picks the source for HarfBuzz
 * subsetting. When DirectWrite subsetting is unavailable, the constructor builds a WPF Typeface,
 * and its GlyphTypeface is passed on. Otherwise the font data itself is passed. Both public
 * methods go through GetFontBytes and report exceptions silently. TryGetBytes can then fall back
 * to a GDI typeface.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Zaldaren.Configuration;
using Zaldaren.Drawing.DirectWrite;
using Zaldaren.Model;
using Zaldaren.Player.Fonts.HarfBuzz;
using System.Windows.Media;
using Zaldaren.IO;

namespace Zaldaren.Player.Fonts;

public sealed class DirectWriteFontTypeface : IFontTypeface
{
    private readonly DirectWriteFontData fontData;
    /// <summary>
    /// Set only when DirectWrite subsetting is unavailable; every read of it sits behind the same
    /// flag check.
    /// </summary>
    private readonly Typeface typeface;

    public DirectWriteFontTypeface(DirectWriteFontData fontData)
    {
        this.fontData = fontData;
        if (!Features.FontSubsettingWithDWrite.IsAvailable())
        {
            this.typeface = new Typeface(
                new FontFamily(fontData.FamilyName),
                fontData.Style,
                fontData.Weight,
                fontData.Stretch);
        }
    }
    /// <summary>
    /// Returns the full path of the WOFF file, or null when no glyph typeface is found, the subset
    /// is empty, the move fails or an exception occurs.
    /// </summary>
    public string TrySaveTypeface(string woffFolder, string targetFileName, IList<ushort> glyphIndices, IDictionary<ushort, ushort> glyphMap)
    {
        try
        {
            GlyphTypeface glyphTypeFace = null;
            if (!Features.FontSubsettingWithDWrite.IsAvailable())
            {
                if (!typeface.TryGetGlyphTypeface(out glyphTypeFace))
                {
                    return null;
                }
            }
            if (glyphTypeFace is null && !Features.FontSubsettingWithDWrite.IsAvailable())
            {
                return null;
            }
            // The cmap check is always requested here, while TryGetBytes lets the caller choose
            // it.
            var fontBytes = GetFontBytes(glyphIndices, glyphMap, glyphTypeFace, checkExistingCmap: true);
            if (fontBytes.IsEmpty)
            {
                return null;
            }
            // The WOFF is written in full to a temp file before being moved into place, and a
            // failed move deletes that temp file.
            string tempFile = Path.GetTempFileName();
            File.WriteAllBytes(tempFile, WoffGenerator.ConvertSubfontToWoff(fontBytes));
            var path = Path.Combine(woffFolder, targetFileName);
            Directory.CreateDirectory(woffFolder);
            if (!FileHelper.TryMove(tempFile, path))
            {
                File.Delete(tempFile);
                return null;
            }
            // The path is returned only when the move succeeded.
            return path;
        }
        catch (Exception ex)
        {
            // The report is not awaited and the exception is swallowed, so callers only see null.
            Instances.ErrorReporter?.SendSilentlyAsync(ex).Forget();
        }
        return null;
    }

    private ReadOnlySpan<byte> GetFontBytes(
        IList<ushort> glyphIndices, 
        IDictionary<ushort, ushort> glyphMap,
        GlyphTypeface glyphTypeFace,
        bool checkExistingCmap)
    {
        IReadOnlyDictionary<ushort, ushort> readOnlyGlyphMap = null;
        if (glyphMap is not null)
        {
            // A Dictionary argument is reused as it is; any other IDictionary, such as a
            // SortedDictionary, is copied into a new Dictionary to get the read-only type
            // HarfBuzzSubset takes.
            readOnlyGlyphMap = glyphMap as Dictionary<ushort, ushort> ?? new Dictionary<ushort, ushort>(glyphMap);
        }
        if (!Features.FontSubsettingWithDWrite.IsAvailable())
        {
            // A List of indices is passed as is; any other IList is copied into a list by the
            // collection expression.
            return HarfBuzzSubset.GetFontBytes(
                glyphIndices as List<ushort> ?? [.. glyphIndices],
                readOnlyGlyphMap,
                checkExistingCmap,
                glyphTypeFace);
        }
        // Here glyphTypeFace is ignored and the font data goes to HarfBuzz instead.
        return HarfBuzzSubset.GetFontBytes(
            glyphIndices as List<ushort> ?? [.. glyphIndices],
            readOnlyGlyphMap,
            checkExistingCmap,
            fontData);
    }

    /// <summary>
    /// The typeface lookup sits outside the try, and a subsetting exception leads to the GDI path
    /// instead of null.
    /// </summary>
    public byte[] TryGetBytes(IList<ushort> glyphIndices, IDictionary<ushort, ushort> glyphMap, bool updateCmap)
    {
        GlyphTypeface glyphTypeFace = null;
        if (!Features.FontSubsettingWithDWrite.IsAvailable())
        {
            if (!typeface.TryGetGlyphTypeface(out glyphTypeFace))
            {
                return null;
            }
        }
        try
        {
            var fontBytes = GetFontBytes(glyphIndices, glyphMap, glyphTypeFace, updateCmap);
            // An empty subset gives null rather than an empty WOFF.
            return fontBytes.Length > 0
                ? WoffGenerator.ConvertSubfontToWoff(fontBytes)
                : null;
        }
        catch (Exception ex)
        {
            Instances.ErrorReporter?.SendSilentlyAsync(ex).Forget();
            if (!MigrationHelpers.IsFrameworkOrWindows())
            {
                // The original exception is not passed on; callers only get
                // PlatformNotSupportedException.
                throw new PlatformNotSupportedException();
            }
            // Fall back to GDI.
            return GetBytesGdi(glyphIndices, glyphMap, updateCmap);
        }
    }

    private byte[] GetBytesGdi(IList<ushort> glyphIndices, IDictionary<ushort, ushort> glyphMap, bool updateCmap)
    {
        var gdiFamily = fontData.GdiFamilyName;
        // Without a GDI family name there is nothing to fall back to.
        if (string.IsNullOrEmpty(gdiFamily))
        {
            return null;
        }
        // Only the family name and the style, converted to GDI form, are taken from fontData; its
        // weight and stretch are not passed.
        var gdiTypeFace = new GdiFontTypeface(gdiFamily, fontData.Style.ToGdiFontStyle(), 1);
        return gdiTypeFace.TryGetBytes(glyphIndices, glyphMap, updateCmap);
    }
}
