/*
 * Resolves a GDI font name plus System.Drawing style to a DirectWrite font, or to a
 * DirectWriteFontData description of one, by scanning a font collection family by family, keeping
 * the faces whose names match, ranking them by weight and italic, and handing the winner to a
 * finder delegate that builds the final result. DirectWriteFontCache is shared state. It holds
 * resolved data per name and style, the family index that last matched each name, and the
 * unfiltered face list per system family index. A cached index is tried first and dropped when it
 * no longer yields a match. The same class computes line heights and simulation flags, copies a
 * font's raw bytes out of DirectWrite after finding it again by PostScript name or by family and
 * metrics, and converts between the WPF weight/stretch/style types and the DirectWrite enums.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Globalization;
using System.Linq;

using Microsoft.Win32;

using Zaldaren.Drawing.Text;
using Zaldaren.Resources;
using Zaldaren.Runtime.InteropServices;


using FontStretch = System.Windows.FontStretch;
using FontStretches = System.Windows.FontStretches;
using FontStyle = System.Windows.FontStyle;
using FontStyles = System.Windows.FontStyles;
using FontWeight = System.Windows.FontWeight;
using FontWeights = System.Windows.FontWeights;

namespace Zaldaren.Drawing.DirectWrite;

public static partial class DirectWrite
{
    /// <summary>
    /// Locale used to read names and informational strings. When the system non-Unicode language
    /// equals it, it counts as no extra locale.
    /// </summary>
    public const string DefaultLocale = "en-US";

    /// <summary>
    /// The cache key is the name without "@" plus the style. The factory runs the full search with
    /// FindMatch and without the simulation flags, so the cached entry depends only on that key.
    /// The flags are applied afterwards to a copy made by "with", which leaves the cached entry
    /// unchanged.
    /// </summary>
    public static DirectWriteFontData GetMatchingFontData(
        string gdiFontName,
        System.Drawing.FontStyle gdiFontStyle,
        bool? simulateBold = null, bool? simulateItalic = null)
    {
        DirectWriteFontData data = DirectWriteFontCache.GetOrAddMatchingFontData(
            new(gdiFontName.Replace("@", ""), gdiFontStyle),
            () => GetMatchingFont<DirectWriteFontData>(gdiFontName, gdiFontStyle, FindMatch));
        // No family in the system collection matched the name or its expanded full name.
        if (data == null)
        {
            return null;
        }

        // Bold can only be added here. For example, cached SimulatedBold true with simulateBold
        // false stays true. Italic is overridden whenever simulateItalic has a value, so false
        // clears a cached true.
        DirectWriteFontData result = data with { SimulatedBold = simulateBold is true || data.SimulatedBold };
        result.SimulatedItalic = simulateItalic ?? data.SimulatedItalic;
        return result;
    }

    /// <summary>
    /// With no collection, the system collection is searched and the font is returned as
    /// DirectWrite matched it. With a collection, FindFontMatchFromCollection rebuilds the face
    /// with the wanted simulations and maps it back through that collection. The caller disposes
    /// the returned font, as GetFontLineHeight does.
    /// </summary>
    public static SharpDX.DirectWrite.Font GetMatchingFont(
        string gdiFontName,
        System.Drawing.FontStyle gdiFontStyle,
        SharpDX.DirectWrite.FontCollection fonts)
    {
        Func<SharpDX.DirectWrite.FontFamily, System.Drawing.FontStyle, DirectWriteFontData, SharpDX.DirectWrite.FontCollection, bool?, bool?, SharpDX.DirectWrite.Font> findMatch =
            fonts is null ? FindFontMatch : FindFontMatchFromCollection;
        return GetMatchingFont(
            gdiFontName,
            gdiFontStyle,
            findMatch,
            fonts);
    }

    /// <summary>
    /// Search order is: the cached family index for the name, then a full scan of every family,
    /// then both steps again with the full name from Fonts.Definitions. The first non-null result
    /// wins.
    /// </summary>
    private static T GetMatchingFont<T>(
        string gdiFontName,
        System.Drawing.FontStyle gdiFontStyle,
        Func<SharpDX.DirectWrite.FontFamily, System.Drawing.FontStyle, DirectWriteFontData, SharpDX.DirectWrite.FontCollection, bool?, bool?, T> findMatch,
        SharpDX.DirectWrite.FontCollection fonts = null,
        bool? simulateBold = null, bool? simulateItalic = null)
        where T : class
    {
        // As the GDI font name may include a "@" marker, we'll first clean it up
        gdiFontName = gdiFontName.Replace("@", "");
        // Read from the registry on every call. The locale decides whether each face also gets a
        // second, localized entry in BuildFamilyFontData.
        string localeName = GetSystemNonUnicodeLanguage().Name;
        if (localeName.Equals(DefaultLocale, StringComparison.InvariantCultureIgnoreCase))
        {
            // A null locale stops BuildFamilyFontData from adding a second entry for the same
            // en-US strings.
            localeName = null;
        }

        using SharpDX.DirectWrite.Factory dxFactory = new();

        using SharpDX.DirectWrite.FontCollection dxFontCollection =
            fonts?.QueryInterface<SharpDX.DirectWrite.FontCollection>() ??
                dxFactory.GetSystemFontCollection(false);

        // Family indices only mean something in the system collection, so caching is skipped for a
        // supplied collection. That includes the per-family face cache, through the -1 index
        // passed below.
        bool useSystemFontCollection = fonts is null;

        // The bound check guards against a cached index that is past the end of a collection that
        // has since shrunk. A stale index that no longer matches is removed so that the full scan
        // can record a fresh one.
        if (useSystemFontCollection &&
            DirectWriteFontCache.TryGetFamilyIndex(gdiFontName, out int cachedIndex) &&
            cachedIndex < dxFontCollection.FontFamilyCount)
        {
            T cachedMatch = TryGetMatchingFont(gdiFontName, gdiFontStyle, findMatch, simulateBold, simulateItalic,
                dxFontCollection, cachedIndex, localeName, useSystemFontCollection);
            if (cachedMatch is not null)
            {
                return cachedMatch;
            }
            DirectWriteFontCache.RemoveFamilyIndex(gdiFontName);
        }

        // Linear scan in collection order. The first family with a name-matching face that yields
        // a result is returned. TryGetMatchingFont records its index in the cache.
        for (int i = 0; i < dxFontCollection.FontFamilyCount; i++)
        {
            var match = TryGetMatchingFont(gdiFontName, gdiFontStyle, findMatch, simulateBold, simulateItalic,
                dxFontCollection, i, localeName, useSystemFontCollection);
            if (match is not null)
            {
                return match;
            }
        }

        // If the GDI font name cannot be matched, fallback on expanded font name (if possible)
        GdiFont fontDefinition = Fonts.Definitions.GetFontNameDefinition(gdiFontName);
        // The expanded name is tried only when it differs, so the same failing search is not
        // repeated. It follows the same cache-then-scan steps, and the cache is keyed by the full
        // name.
        if (fontDefinition is not null && fontDefinition.FullName != gdiFontName)
        {
            if (useSystemFontCollection &&
                DirectWriteFontCache.TryGetFamilyIndex(fontDefinition.FullName, out int cachedFullNameIndex) &&
                cachedFullNameIndex < dxFontCollection.FontFamilyCount)
            {
                T cachedMatch = TryGetMatchingFont(fontDefinition.FullName, gdiFontStyle, findMatch, simulateBold, simulateItalic,
                    dxFontCollection, cachedFullNameIndex, localeName, useSystemFontCollection);
                if (cachedMatch is not null)
                {
                    return cachedMatch;
                }
                DirectWriteFontCache.RemoveFamilyIndex(fontDefinition.FullName);
            }

            for (int i = 0; i < dxFontCollection.FontFamilyCount; i++)
            {
                var match = TryGetMatchingFont(fontDefinition.FullName, gdiFontStyle, findMatch, simulateBold, simulateItalic,
                    dxFontCollection, i, localeName, useSystemFontCollection);
                if (match is not null)
                {
                    return match;
                }
            }
        }

        // Also the result when the finder returned null for every family whose names matched.
        return null;
    }

    /// <summary>
    /// Opens family i, keeps the faces whose names match, records i as the family for this name,
    /// may promote the request to bold, and passes the best-ranked face to findMatch. Returns null
    /// when no face name matches.
    /// </summary>
    private static T TryGetMatchingFont<T>(
        string gdiFontName,
        System.Drawing.FontStyle gdiFontStyle,
        Func<SharpDX.DirectWrite.FontFamily, System.Drawing.FontStyle, DirectWriteFontData, SharpDX.DirectWrite.FontCollection, bool?, bool?, T> findMatch,
        bool? simulateBold, bool? simulateItalic,
        SharpDX.DirectWrite.FontCollection dxFontCollection,
        int i,
        string localeName,
        bool useSystemFontCollection)
        where T : class
    {
        using SharpDX.DirectWrite.FontFamily dxFontFamily = dxFontCollection.GetFontFamily(i);

        // -1 tells GetFamilyFontData to bypass the per-family cache.
        int familyIndex = useSystemFontCollection ? i : -1;
        DirectWriteFontData[] fontData = GetFamilyFontData(dxFontFamily, gdiFontName, localeName, familyIndex);
        // Non-empty means at least one face in this family carries the requested name in en-US or
        // the system locale.
        if (fontData.Any())
        {
            if (useSystemFontCollection)
            {
                // Recorded as soon as a name matches, even if findMatch then returns null. A later
                // search then finds the entry stale and removes it.
                DirectWriteFontCache.SetFamilyIndex(gdiFontName, i);
            }

            // (.NET Fx, GDI+ silently promotes to bold, when appropriate)
            if ((gdiFontStyle & System.Drawing.FontStyle.Bold) == 0 &&
                fontData.All(fd => fd.Weight != FontWeights.Regular))
            {
                using SharpDX.DirectWrite.Factory dxFactory = new();
                using SharpDX.DirectWrite.GdiInterop dxGdiInterop = dxFactory.GdiInterop;

                using GdiFont gdiFont =
                    new(gdiFontName, 12f,
                        System.Drawing.FontStyle.Regular, 1, FontQuality.ClearType, MapMode.Pixels, FontPrecision.String);

                using SharpDX.DirectWrite.Font dxFont = dxGdiInterop.SafeFromLogFont(gdiFont);
                gdiFontStyle |= (dxFont is not null && dxFont.Weight == SharpDX.DirectWrite.FontWeight.Bold) ?
                    System.Drawing.FontStyle.Bold : 0;
            }

            // StyleMatch scores from 0 to 2, and OrderBy is stable, so ties keep list order, which
            // puts the en-US entry of a face first. For a Bold|Italic request, faces Bold/Normal
            // (1), Regular/Italic (1) and Bold/Italic (0) give Bold/Italic.
            DirectWriteFontData fontDataMatch =
                fontData.OrderBy(
                    fd => StyleMatch(fd, gdiFontStyle)).First();
            return findMatch(dxFontFamily, gdiFontStyle, fontDataMatch, dxFontCollection,
                simulateBold, simulateItalic);
        }
        return default;
    }

    /// <summary>
    /// Line height in pixels equals the size in pixels times (ascent + descent + lineGap) /
    /// designUnitsPerEm. With a 16-pixel size and metrics 1854 + 434 + 67 over 2048, that is 16 ×
    /// 2355 / 2048 ≈ 18.4. The product is formed before the division.
    /// </summary>
    public static double GetFontLineHeight(string fontFamily, System.Drawing.FontStyle fontStyle, double fontSize)
    {
        using SharpDX.DirectWrite.Font dxFont = GetMatchingFont(fontFamily, fontStyle, null);

        if (dxFont is null)
        {
            // No matching font, so the ratio is taken as 1 and the height equals the size.
            return DisplayUnit.FromPoints(fontSize).Pixels;
        }

        using SharpDX.DirectWrite.FontFace dxFontFace = new(dxFont);
        return
            (DisplayUnit.FromPoints(fontSize).Pixels *
             (dxFontFace.Metrics.Ascent + dxFontFace.Metrics.Descent + dxFontFace.Metrics.LineGap) /
             dxFontFace.Metrics.DesignUnitsPerEm);
    }

    /// <summary>
    /// Returns Bold and/or Italic for each simulation DirectWrite applies to the font GDI interop
    /// maps the name and style to. An oblique simulation is reported as Italic. Returns Regular
    /// when no font is found or nothing is simulated.
    /// </summary>
    public static System.Drawing.FontStyle GetFontSimulations(string gdiFontName, System.Drawing.FontStyle gdiFontStyle)
    {
        SharpDX.DirectWrite.Font GetFont()
        {
            using SharpDX.DirectWrite.Factory dxFactory = new();
            using SharpDX.DirectWrite.GdiInterop dxGdiInterop = dxFactory.GdiInterop;

            using GdiFont gdiFont = new(gdiFontName, 12f, gdiFontStyle, 1, FontQuality.ClearType, MapMode.Pixels, FontPrecision.String);
            SharpDX.DirectWrite.Font font = dxGdiInterop.SafeFromLogFont(gdiFont);
            // When GDI interop gives no font, the generic search runs against the system
            // collection with FindFontMatch.
            return font ??
                GetMatchingFont<SharpDX.DirectWrite.Font>(gdiFontName, gdiFontStyle, FindFontMatch);
        }

        using SharpDX.DirectWrite.Font dxFont = GetFont();
        System.Drawing.FontStyle gdiStyles = System.Drawing.FontStyle.Regular;
        if (dxFont is not null && dxFont.Simulations.HasFlag(SharpDX.DirectWrite.FontSimulations.Bold))
        {
            gdiStyles |= System.Drawing.FontStyle.Bold;
        }
        if (dxFont is not null && dxFont.Simulations.HasFlag(SharpDX.DirectWrite.FontSimulations.Oblique))
        {
            gdiStyles |= System.Drawing.FontStyle.Italic;
        }

        return gdiStyles;
    }

    /// <summary>
    /// Asks the family for its first font matching the chosen face. Weight is raised to Bold only
    /// when GDI asks for bold and the face is exactly Normal. For example, a 400 face plus a Bold
    /// request asks for 700, while a 300 face stays 300. Style becomes Italic whenever GDI asks for
    /// italic. DirectWrite may answer with a face that carries simulations.
    /// </summary>
    private static SharpDX.DirectWrite.Font FindFontMatch(
        SharpDX.DirectWrite.FontFamily fontFamily,
        System.Drawing.FontStyle gdiFontStyle,
        DirectWriteFontData fontData,
        SharpDX.DirectWrite.FontCollection fonts = null, bool? simulateBold = null, bool? simulateItalic = null)
    {
        SharpDX.DirectWrite.Font dxFont = fontFamily.GetFirstMatchingFont(
            (gdiFontStyle.HasFlag(System.Drawing.FontStyle.Bold) && fontData.Weight == FontWeights.Normal) ?
                SharpDX.DirectWrite.FontWeight.Bold : fontData.Weight.FromWinFormat(),
            fontData.Stretch.FromWinFormat(),
            gdiFontStyle.HasFlag(System.Drawing.FontStyle.Italic) ? SharpDX.DirectWrite.FontStyle.Italic : fontData.Style.FromWinFormat());

        return dxFont;
    }

    /// <summary>
    /// Builds a face that shares the matched font's files and face index but has the combined
    /// simulations. That face is then turned back into a Font through the supplied collection,
    /// which must not be null. The intermediate font and faces are disposed here, and the returned
    /// font belongs to the caller.
    /// </summary>
    private static SharpDX.DirectWrite.Font FindFontMatchFromCollection(
        SharpDX.DirectWrite.FontFamily fontFamily,
        System.Drawing.FontStyle gdiFontStyle,
        DirectWriteFontData fontData,
        SharpDX.DirectWrite.FontCollection fonts,
        bool? simulateBold = null, bool? simulateItalic = null)
    {
        using SharpDX.DirectWrite.Font dxFont = FindFontMatch(fontFamily, gdiFontStyle, fontData);
        bool forceSimulateBold = ShouldForceSimulateBold(gdiFontStyle, fontData);

        // Oblique is kept when DirectWrite already simulated it, even if simulateItalic is false.
        // The flags can only add simulations.
        SharpDX.DirectWrite.FontSimulations dxSimulations =
            (simulateItalic is true || dxFont.Simulations.HasFlag(SharpDX.DirectWrite.FontSimulations.Oblique)) ?
                SharpDX.DirectWrite.FontSimulations.Oblique : SharpDX.DirectWrite.FontSimulations.None;
        // Bold is added when ShouldForceSimulateBold holds, when it is requested, or when
        // DirectWrite already simulated it.
        if (forceSimulateBold || simulateBold is true || dxFont.Simulations.HasFlag(SharpDX.DirectWrite.FontSimulations.Bold))
        {
            dxSimulations |= SharpDX.DirectWrite.FontSimulations.Bold;
        }

        using SharpDX.DirectWrite.Factory dxFactory = new();
        using SharpDX.DirectWrite.FontFace dxFontFace = new(dxFont);
        // GetFiles hands out file references that must each be released. The finally does this
        // even when building the new face or the lookup throws.
        SharpDX.DirectWrite.FontFile[] dxFiles = dxFontFace.GetFiles();
        try
        {
            using SharpDX.DirectWrite.FontFace dxFontFaceNew = new(
                dxFactory,
                dxFontFace.FaceType,
                dxFiles,
                dxFontFace.Index,
                dxSimulations);

            return fonts.GetFontFromFontFace(dxFontFaceNew);
        }
        finally
        {
            foreach (SharpDX.DirectWrite.FontFile dxFontFile in dxFiles)
            {
                dxFontFile.Dispose();
            }
        }
    }

    /// <summary>
    /// Finder used for cached data. It matches like FindFontMatch, reads the result's strings in
    /// en-US, then corrects the case where DirectWrite swaps a bold request for a heavier face.
    /// </summary>
    private static DirectWriteFontData FindMatch(
        SharpDX.DirectWrite.FontFamily fontFamily,
        System.Drawing.FontStyle gdiFontStyle,
        DirectWriteFontData fontData,
        SharpDX.DirectWrite.FontCollection fonts, bool? simulateBold, bool? simulateItalic)
    {
        DirectWriteFontData winData;
        using (SharpDX.DirectWrite.Font dxFont =
            FindFontMatch(fontFamily, gdiFontStyle, fontData))
        {
            winData = ToDirectWriteFontData(dxFont, DefaultLocale);
        }

        bool forceSimulateBold = ShouldForceSimulateBold(gdiFontStyle, fontData);

        // Some Traditional Chinese fonts may lack a "bold" version (e.g. "Yuppy TC" and "ChiHaGosho")
        // When this occurs, DirectWrite doesn't substitute the "regular" version font with bold simulations,
        // rather it substitutes an one of the fonts' "black" or "heavy" variants
        // We need to correct to a "normal" facing font with bold simulations (i.e. identical to GDI)
        if (fontData.Weight <= FontWeights.Normal &&
            gdiFontStyle.HasFlag(System.Drawing.FontStyle.Bold) && winData.Weight > FontWeights.Bold)
        {
            // The fix is applied only when the chosen face has a family name. It re-queries the
            // face's own weight, stretch and style without the bold bump, and marks the result as
            // bold-simulated. For example, a 400 face with a Bold request that came back as 900 is
            // replaced by the 400 face with SimulatedBold set.
            if (!string.IsNullOrEmpty(fontData.FamilyName))
            {
                using SharpDX.DirectWrite.Font dxFont = fontFamily.GetFirstMatchingFont(
                    fontData.Weight.FromWinFormat(), fontData.Stretch.FromWinFormat(), fontData.Style.FromWinFormat());

                winData = ToDirectWriteFontData(dxFont, DefaultLocale);
                forceSimulateBold = true;
            }
        }

        // Same merge rule as GetMatchingFontData: bold is OR-ed in, and italic is overridden only
        // by an explicit value.
        DirectWriteFontData result = winData with { SimulatedBold = forceSimulateBold || simulateBold is true || winData.SimulatedBold };
        result.SimulatedItalic = simulateItalic ?? winData.SimulatedItalic;
        return result;
    }

    /// <summary>
    /// True only when bold is requested and the face weight is exactly Thin (100), ExtraLight (200)
    /// or Light (300). A Light face with a Bold request gives true. Normal, Medium or any other
    /// weight gives false.
    /// </summary>
    private static bool ShouldForceSimulateBold(System.Drawing.FontStyle gdiFontStyle, DirectWriteFontData fontData)
    {
        // NOTE: we don't want to force simulated bold for base "Normal", "Medium", "Bold", "Black", variants
        return
            gdiFontStyle.HasFlag(System.Drawing.FontStyle.Bold) &&
            (fontData.Weight == FontWeights.Thin || fontData.Weight == FontWeights.ExtraLight ||
             fontData.Weight == FontWeights.Light);
    }

    /// <summary>
    /// The unfiltered list is cached per system family index, so one build serves every name later
    /// tested against that family. Supplied collections rebuild the list on each call. The name
    /// filter always runs after the cache.
    /// </summary>
    private static DirectWriteFontData[] GetFamilyFontData(
        SharpDX.DirectWrite.FontFamily fontFamily,
        string gdiFontName,
        string localeName,
        int familyIndex)
    {
        DirectWriteFontData[] fontData = familyIndex < 0
            ? BuildFamilyFontData(fontFamily, localeName)
            : DirectWriteFontCache.GetOrAddFamilyFontData(familyIndex, () => BuildFamilyFontData(fontFamily, localeName));
        return fontData.Where(fd => FontNameMatches(gdiFontName, fd)).ToArray();
    }

    /// <summary>
    /// Produces one entry per face in en-US and, when a locale is given, a second entry in that
    /// locale, so names in either language can match. A list with a face listed twice is expected.
    /// </summary>
    private static DirectWriteFontData[] BuildFamilyFontData(SharpDX.DirectWrite.FontFamily fontFamily, string localeName)
    {
        List<DirectWriteFontData> fontData = new();
        for (int j = 0; j < fontFamily.FontCount; j++)
        {
            // A face that throws SharpDXException is skipped. If only the localized read throws,
            // the en-US entry already added stays in the list.
            try
            {
                SharpDX.DirectWrite.Font dxFont;
                DirectWriteFontData newDxFontData;

                using (dxFont = fontFamily.GetFont(j))
                {
                    newDxFontData = ToDirectWriteFontData(dxFont, DefaultLocale, skipFileResolution: true);
                    fontData.Add(newDxFontData);
                }

                if (localeName is not null)
                {
                    // The font is fetched again because the previous reference was disposed at the
                    // end of the earlier using block.
                    using (dxFont = fontFamily.GetFont(j))
                    {
                        newDxFontData = ToDirectWriteFontData(dxFont, localeName, skipFileResolution: true);
                        fontData.Add(newDxFontData);
                    }
                }
            }
            catch (SharpDX.SharpDXException)
            {
                // Some fonts, particularly non-native language fonts, do not declare themselves
                // to have a font information for the user nor system languages, throwing an exception.
                continue;
            }
        }
        return fontData.ToArray();
    }

    // https://microsoft.public.win32.programmer.international.narkive.com/6Lm1m1H3/setlocaleinfo-and-setthreadlocale

    private static System.Globalization.CultureInfo GetSystemNonUnicodeLanguage()
    {
        // Reads the "Default" value, or else the unnamed value, under the Nls\Language key. It
        // returns the first specific culture whose LCID, formatted as four uppercase hex digits,
        // contains that value, ignoring case. It falls back to CurrentCulture when the key, the
        // value or a matching culture is missing.
        object keyValue;
        using (RegistryKey regKeyLcId = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Nls\Language\"))
        {
            // A missing key leaves regKeyLcId null, and the null-conditionals then yield a null
            // keyValue.
            keyValue = regKeyLcId?.GetValue("Default") ?? regKeyLcId?.GetValue(null);
        }
        return keyValue is null
            ? CultureInfo.CurrentCulture
            : CultureInfo.GetCultures(CultureTypes.SpecificCultures).FirstOrDefault(
                item => item.LCID.ToString("X4").Contains(keyValue.ToString(), StringComparison.InvariantCultureIgnoreCase)) ??
                CultureInfo.CurrentCulture;
    }

    // Most GDI font names have been validated by .NET Fx GDI+ against the [Win32] family name defined in a font's metadata,
    // and that a font may have multiple [Win32] family names, distinct from the so-called "full" name (which is free-form in DirectWrite)
    // https://docs.microsoft.com/en-us/typography/opentype/spec/name#name-ids

    // Given a selection of GDI + font name and style, we're trying to find the most suitable, matching
    // DirectWrite font, which we'd like represented by the following, declared, attributes/metrics:

    // Win32 Family Name (1) (WWS Family Name ("16"), if available)
    // Win32 Family Subfamily (WWS Family Name ("16"), if available)
    // Font Weight
    // Font Stretch
    // Font Style

    private static int StyleMatch(
        DirectWriteFontData fontData,
        System.Drawing.FontStyle gdiFontStyle)
    {
        // The target is Bold or Normal only, so a Medium (500) face scores a weight mismatch for
        // both bold and non-bold requests.
        FontWeight gdiFontWeight = gdiFontStyle.HasFlag(System.Drawing.FontStyle.Bold) ?
            FontWeights.Bold : FontWeights.Normal;
        // Oblique faces count as a style mismatch for an Italic request, because only Italic
        // equals the target.
        System.Windows.FontStyle gdiWinFontStyle = gdiFontStyle.HasFlag(System.Drawing.FontStyle.Italic) ? FontStyles.Italic : FontStyles.Normal;

        // NOTE: FontWeight and FontStyle are structs, so "!=" operator supported
        return
            (fontData.Weight != gdiFontWeight ? 1 : 0) +
            (fontData.Style != gdiWinFontStyle ? 1 : 0);
    }

    /// <summary>
    /// Tries the requested locale, then en-US, then the first non-empty string in any locale, and
    /// ends with string.Empty. The result is never null.
    /// </summary>
    public static string GetStringForLocale(this SharpDX.DirectWrite.LocalizedStrings strings, string localeName)
    {
        if (TryGetNonEmptyStringForLocale(strings, localeName, out string name) ||
            TryGetNonEmptyStringForLocale(strings, DefaultLocale, out name))
        {
            return name;
        }

        int count = strings.Count;
        for (int j = 0; j < count; j++)
        {
            name = strings.GetString(j);
            if (!string.IsNullOrEmpty(name))
            {
                return name;
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Case-insensitive tests, any one of which is enough: family name alone; family and subfamily
    /// joined by nothing, a space or a dash; full name; the PostScript name with spaces and dashes
    /// removed; or the stripped GDI name plus subfamily against the stripped PostScript name.
    /// </summary>
    private static bool FontNameMatches(
        string gdiFontName, DirectWriteFontData fontData)
    {
        // Normalize sans spaces and dashes to Win32 Family + Subfamily (i.e. "Win32 Full Name")
        string gdiFontNameMod = gdiFontName.Replace(" ", string.Empty).Replace("-", string.Empty);
        string psFontNameMod = fontData.PostScriptName.Replace(" ", string.Empty).Replace("-", string.Empty);

        // For example, "Foo Sans" with PostScript name "FooSans-Regular" and subfamily "Regular"
        // fails the first six tests. The last test passes because "FooSans" + "Regular" equals
        // "FooSansRegular". The subfamily itself is not stripped in that test.
        return string.Compare(gdiFontName, fontData.Win32Name, StringComparison.InvariantCultureIgnoreCase) == 0 ||
            string.Compare(gdiFontName, fontData.Win32Name + fontData.Win32SubName, StringComparison.InvariantCultureIgnoreCase) == 0 ||
            string.Compare(gdiFontName, fontData.Win32Name + " " + fontData.Win32SubName, StringComparison.InvariantCultureIgnoreCase) == 0 ||
            string.Compare(gdiFontName, fontData.Win32Name + "-" + fontData.Win32SubName, StringComparison.InvariantCultureIgnoreCase) == 0 ||
            string.Compare(gdiFontName, fontData.FullName, StringComparison.InvariantCultureIgnoreCase) == 0 ||
            string.Compare(gdiFontNameMod, psFontNameMod, StringComparison.InvariantCultureIgnoreCase) == 0 ||
            string.Compare(gdiFontNameMod + fontData.Win32SubName, psFontNameMod, StringComparison.InvariantCultureIgnoreCase) == 0;
    }

    private static bool TryGetNonEmptyStringForLocale(
        this SharpDX.DirectWrite.LocalizedStrings strings,
         string localeName,
         out string name)
    {
        // Both a missing locale and an empty string for it return false, so the caller moves on to
        // the next fallback.
        name = strings.FindLocaleName(localeName, out int j) ? strings.GetString(j) : string.Empty;
        return !string.IsNullOrEmpty(name);
    }

    public static DirectWriteFontData ToDirectWriteFontData(
        this SharpDX.DirectWrite.Font font, string localeName,
            bool skipFileResolution = false)
    {
        return ToDirectWriteFontData(font, localeName, null, skipFileResolution);
    }

    /// <summary>
    /// Returns string.Empty when the font has no string with that id. Otherwise it uses the locale
    /// fallback chain of GetStringForLocale. The localized strings are released even if reading
    /// them throws.
    /// </summary>
    public static string GetInformationalString(
        this SharpDX.DirectWrite.Font font,
        string localeName,
        SharpDX.DirectWrite.InformationalStringId stringId)
    {
        SharpDX.DirectWrite.LocalizedStrings localizedStrings = null;
        try
        {
            return
                font.GetInformationalStrings(stringId, out localizedStrings) ?
                    localizedStrings.GetStringForLocale(localeName) : string.Empty;
        }
        finally
        {
            localizedStrings?.Dispose();
        }
    }

    /// <summary>
    /// Returns the first file path that a native local file loader reports and that lies under an
    /// allowed font folder, along with the face index. The path is null when no file qualifies.
    /// Loaders that are not COM objects are skipped. Any other HRESULT propagates. All file
    /// references are released in the finally.
    /// </summary>
    private static (string path, int faceIndex) GetFilePathAndFaceIndex(this SharpDX.DirectWrite.Font font)
    {
        using SharpDX.DirectWrite.FontFace fontFace = new(font);
        SharpDX.DirectWrite.FontFile[] fontFiles = fontFace.GetFiles();
        try
        {
            foreach (SharpDX.DirectWrite.FontFile fontFile in fontFiles)
            {
                try
                {
                    using SharpDX.DirectWrite.FontFileLoader fontFileLoader = fontFile.Loader;
                    if (fontFileLoader is not SharpDX.ComObject comLoader)
                    {
                        // Custom C# font file loaders are valid, but obviously do not implement the native DirectWrite font file loader COM interface
                        continue;
                    }

                    using SharpDX.DirectWrite.LocalFontFileLoader fontFileLoaderLocal =
                        comLoader.QueryInterface<SharpDX.DirectWrite.LocalFontFileLoader>();

                    string path = fontFileLoaderLocal.GetFilePath(fontFile.GetReferenceKey());
                    if (IsSupportedFontFileLocationRoot(path))
                    {
                        // The finally still releases every file reference, and the face is
                        // disposed only after Index has been read.
                        return (path, fontFace.Index);
                    }
                }
                catch (SharpDX.SharpDXException exc) when (exc.HResult == unchecked((int)0x80004002))
                {
                    // The font file loader is not a local font file loader
                }
            }
        }
        finally
        {
            foreach (SharpDX.DirectWrite.FontFile fontFile in fontFiles)
            {
                fontFile.Dispose();
            }
        }

        return (null, fontFace.Index);
    }

    /// <summary>
    /// The system Fonts folder and the per-user Fonts folder under local application data.
    /// GetFolderPath gives an empty string for a folder it cannot resolve, and the check filters
    /// such entries out.
    /// </summary>
    private static readonly string[] AllowedFontLocationRoots =
    {
        Environment.GetFolderPath(Environment.SpecialFolder.Fonts),
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Microsoft\Windows\Fonts"),
    };

    /// <summary>
    /// A path is accepted only if it is non-empty, exists on disk, and its full path begins with an
    /// allowed root, compared ordinally and ignoring case.
    /// </summary>
    private static bool IsSupportedFontFileLocationRoot(string path)
    {
        if (string.IsNullOrEmpty(path) || !File.Exists(path))
        {
            return false;
        }

        string fullPath = Path.GetFullPath(path);
        return AllowedFontLocationRoots
            .Where(root => !string.IsNullOrEmpty(root))
            .Any(root => fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Uses the same test, but a rejected path is reported with the path in the exception's Data.
    /// The report is sent without awaiting and does not affect the false result.
    /// </summary>
    public static bool IsValidFontFilePath(string path)
    {
        if (IsSupportedFontFileLocationRoot(path))
        {
            return true;
        }

        Instances.ErrorReporter.SendSilentlyAsync(
            new ArgumentException("Unsupported font file path") { Data = { ["Path"] = path } }).Forget();
        return false;
    }

    /// <summary>
    /// Fonts without an OpenType stretch, an OpenType weight or an invariant style string are not
    /// looked up. Returning null converts to an empty ReadOnlyMemory, so callers see IsEmpty rather
    /// than null. The PostScript-name scan runs first, and family plus metrics is the fallback. The
    /// bytes come from the first of the face's files that yields any.
    /// </summary>
    public static ReadOnlyMemory<byte> GetManagedBytesForFont(DirectWriteFontData fontData)
    {
        if (fontData.OpenTypeStretch == 0 || fontData.OpenTypeWeight == 0 || string.IsNullOrEmpty(fontData.InvariantStyleString))
        {
            return null;
        }

        using var dxFactory = new SharpDX.DirectWrite.Factory();
        // A fresh system collection is taken for each call, independent of the cached indices used
        // by the name search.
        using var fontCollection = dxFactory.GetSystemFontCollection(false);

        using var font = ResolveFontByPostscriptName(fontCollection, fontData) ?? ResolveFontByNameAndMetrics(fontCollection, fontData);
        if (font == null)
        {
            return null;
        }

        using SharpDX.DirectWrite.FontFace fontFace = new(font);
        SharpDX.DirectWrite.FontFile[] files = fontFace.GetFiles();
        try
        {
            foreach (var file in files)
            {
                var bytes = RetrieveFontBytesFromDirectWrite(file);
                if (bytes.Length > 0)
                {
                    return bytes;
                }
            }
        }
        finally
        {
            foreach (SharpDX.DirectWrite.FontFile fontFile in files)
            {
                fontFile.Dispose();
            }
        }

        return null;
    }

    /// <summary>
    /// Scans every face of every family, so the cost grows with the total number of installed
    /// faces. The match uses fontData's own weight, stretch and style. QueryInterface hands back a
    /// separate reference, so disposing candidateFont at the end of the loop doesn't release the
    /// returned font.
    /// </summary>
    private static SharpDX.DirectWrite.Font ResolveFontByPostscriptName(SharpDX.DirectWrite.FontCollection fontCollection, DirectWriteFontData fontData)
    {
        if (string.IsNullOrEmpty(fontData.PostScriptName))
        {
            return null;
        }

        for (int i = 0; i < fontCollection.FontFamilyCount; i++)
        {
            using var family = fontCollection.GetFontFamily(i);
            for (int j = 0; j < family.FontCount; j++)
            {
                using var candidateFont = family.GetFont(j);
                if (DirectWriteFontsMatch(fontData, candidateFont))
                {
                    return candidateFont.QueryInterface<SharpDX.DirectWrite.Font>();
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Looks the family up by name, then tries the first matching font with the exact attributes.
    /// Next it checks every font in the family's matching list for one whose names also agree. As a
    /// last resort it returns the first matching font even when its names differ. It returns null
    /// when the family or that font is missing.
    /// </summary>
    private static SharpDX.DirectWrite.Font ResolveFontByNameAndMetrics(SharpDX.DirectWrite.FontCollection fontCollection, DirectWriteFontData fontData)
    {
        if (string.IsNullOrEmpty(fontData.FamilyName) || !fontCollection.FindFamilyName(fontData.FamilyName, out int familyIndex))
        {
            return null;
        }

        using var family = fontCollection.GetFontFamily(familyIndex);
        var expectedWeight = fontData.Weight.FromWinFormat();
        var expectedStretch = fontData.Stretch.FromWinFormat();
        var expectedStyle = fontData.Style.FromWinFormat();
        using var exactFont = family.GetFirstMatchingFont(expectedWeight, expectedStretch, expectedStyle);

        if (exactFont is not null && DirectWriteFontsMatch(fontData, exactFont, expectedWeight, expectedStretch, expectedStyle))
        {
            return exactFont.QueryInterface<SharpDX.DirectWrite.Font>();
        }

        using var matchingFonts = family.GetMatchingFonts(expectedWeight, expectedStretch, expectedStyle);
        for (int i = 0; i < matchingFonts.FontCount; i++)
        {
            using var candidateFont = matchingFonts.GetFont(i);
            if (DirectWriteFontsMatch(fontData, candidateFont, expectedWeight, expectedStretch, expectedStyle))
            {
                return candidateFont.QueryInterface<SharpDX.DirectWrite.Font>();
            }
        }

        return exactFont?.QueryInterface<SharpDX.DirectWrite.Font>();
    }

    /// <summary>
    /// Each name field of fontData is checked only when it is non-empty. The candidate's string is
    /// read in fontData's locale (or en-US) through the GetStringForLocale fallbacks and compared
    /// ordinally, ignoring case. Weight, stretch and style must then equal the expected values,
    /// which default to fontData's own.
    /// </summary>
    private static bool DirectWriteFontsMatch(
        DirectWriteFontData fontData,
        SharpDX.DirectWrite.Font candidateFont,
        SharpDX.DirectWrite.FontWeight? expectedWeight = null,
        SharpDX.DirectWrite.FontStretch? expectedStretch = null,
        SharpDX.DirectWrite.FontStyle? expectedStyle = null)
    {
        string localeName = fontData.LocaleName ?? DefaultLocale;

        if (!string.IsNullOrEmpty(fontData.PostScriptName))
        {
            string postScriptName = candidateFont.GetInformationalString(localeName, SharpDX.DirectWrite.InformationalStringId.PostscriptName);
            if (string.IsNullOrEmpty(postScriptName) || !fontData.PostScriptName.Equals(postScriptName, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
        }

        if (!string.IsNullOrEmpty(fontData.Win32Name))
        {
            string win32Name = candidateFont.GetInformationalString(localeName, SharpDX.DirectWrite.InformationalStringId.Win32FamilyNames);
            if (string.IsNullOrEmpty(win32Name) || !fontData.Win32Name.Equals(win32Name, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
        }

        if (!string.IsNullOrEmpty(fontData.Win32SubName))
        {
            string win32SubName = candidateFont.GetInformationalString(localeName, SharpDX.DirectWrite.InformationalStringId.Win32SubFamilyNames);
            if (string.IsNullOrEmpty(win32SubName) || !fontData.Win32SubName.Equals(win32SubName, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
        }

        var expectedWeightValue = expectedWeight ?? fontData.Weight.FromWinFormat();
        var expectedStretchValue = expectedStretch ?? fontData.Stretch.FromWinFormat();
        var expectedStyleValue = expectedStyle ?? fontData.Style.FromWinFormat();

        return
            candidateFont.Weight == expectedWeightValue &&
            candidateFont.Stretch == expectedStretchValue &&
            candidateFont.Style == expectedStyleValue;
    }

    /// <summary>
    /// Copies the whole font file into a managed array. A null file, loader or stream gives an
    /// empty result. A size of 0, or one above int.MaxValue, throws InvalidOperationException,
    /// which GetManagedBytesForFont does not catch.
    /// </summary>
    private static ReadOnlyMemory<byte> RetrieveFontBytesFromDirectWrite(SharpDX.DirectWrite.FontFile fontFile)
    {
        using SharpDX.DirectWrite.FontFileLoader fontFileLoader = fontFile?.Loader;
        using SharpDX.DirectWrite.FontFileStream fileStream = fontFileLoader?.CreateStreamFromKey(fontFile.GetReferenceKey());
        if (fileStream is null)
        {
            return null;
        }

        // Obtain the file size and check that it's usable
        long fileSize = fileStream.GetFileSize();
        if (fileSize <= 0 || fileSize > int.MaxValue)
        {
            throw new InvalidOperationException(string.Format("Font file size unexpected value: {0}", fileSize));
        }

        // Copy the font from native to managed memory
        // (the memory is owned by DirectWrite, so the buffer isn't quite safe to use after the FontFileStream is disposed)
        var fileFragmentSize = (int)fileSize;
        var fileBytes = new byte[fileFragmentSize];
        // Reads in chunks of at most 10 MiB, so a 25 MiB file is read as 10, 10 and 5 MiB, with i
        // advancing by each chunk.
        for (int i = 0; i < fileFragmentSize;)
        {
            const int FileFragmentChunkSize = 10 * 1024 * 1024;
            int fragmentChunkSize = Math.Min(fileFragmentSize - i, FileFragmentChunkSize);

            // The native pointer stays valid only until ReleaseFileFragment, so the copy must
            // finish inside the try.
            fileStream.ReadFileFragment(out nint nativeFragment, i, fragmentChunkSize, out nint fragmentContext);
            try
            {
                System.Runtime.InteropServices.Marshal.Copy(nativeFragment, fileBytes, i, fragmentChunkSize);
            }
            finally
            {
                fileStream.ReleaseFileFragment(fragmentContext);
            }

            i += fragmentChunkSize;
        }

        return fileBytes;
    }

    /// <summary>
    /// DirectWrite stretch values 1 to 9 map through their OpenType stretch number. 0 (undefined)
    /// and any other value become Normal.
    /// </summary>
    private static FontStretch ToWinFormat(this SharpDX.DirectWrite.FontStretch from)
    {
        int fromInt = (int)from;
        if (fromInt is > 0 and < 0xa)
        {
            return FontStretch.FromOpenTypeStretch(fromInt);
        }
        return FontStretches.Normal;
    }

    /// <summary>
    /// Only Italic and Oblique carry over, and every other value becomes Normal.
    /// </summary>
    private static FontStyle ToWinFormat(this SharpDX.DirectWrite.FontStyle from)
    {
        return
            from switch
            {
                SharpDX.DirectWrite.FontStyle.Italic => FontStyles.Italic,
                SharpDX.DirectWrite.FontStyle.Oblique => FontStyles.Oblique,
                _ => FontStyles.Normal
            };
    }

    private static FontWeight ToWinFormat(this SharpDX.DirectWrite.FontWeight from)
    {
        return FontWeight.FromOpenTypeWeight((int)from);
    }

    /// <summary>
    /// The reverse of the stretch mapping: OpenType stretch numbers outside 1 to 9 fall back to
    /// Normal.
    /// </summary>
    private static SharpDX.DirectWrite.FontStretch FromWinFormat(this FontStretch from)
    {
        int fromInt = from.ToOpenTypeStretch();
        if (fromInt is > 0 and < 0xa)
        {
            return (SharpDX.DirectWrite.FontStretch)fromInt;
        }
        return SharpDX.DirectWrite.FontStretch.Normal;
    }

    private static SharpDX.DirectWrite.FontStyle FromWinFormat(this FontStyle from)
    {
        // Oblique is tested before Italic, and anything else becomes Normal.
        return
            from == FontStyles.Oblique ?
                SharpDX.DirectWrite.FontStyle.Oblique :
                (
                    from == FontStyles.Italic ? SharpDX.DirectWrite.FontStyle.Italic : SharpDX.DirectWrite.FontStyle.Normal
                );
    }

    private static SharpDX.DirectWrite.FontWeight FromWinFormat(this FontWeight from)
    {
        // The OpenType weight number passes through unchanged, so 700 becomes DirectWrite Bold
        // (700) and 400 becomes Normal.
        return unchecked((SharpDX.DirectWrite.FontWeight)from.ToOpenTypeWeight());
    }
}
