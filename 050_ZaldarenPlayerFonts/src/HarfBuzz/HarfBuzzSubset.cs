using System;
using System.Collections.Generic;
using System.Buffers;
using System.Linq;
using System.Collections.Concurrent;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Media;
using Zaldaren.Drawing.DirectWrite;
using Zaldaren.Player.Fonts.Diagnostics;
using HarfBuzzSharp;
using SharpDX.DirectWrite;
using SharpDX.Mathematics.Interop;

namespace Zaldaren.Player.Fonts.HarfBuzz;

/// <summary>
/// <para>Thread-safe wrapper around the HarfBuzz OpenType-text shaping library's font subsetting functions.</para>
/// </summary>
internal static class HarfBuzzSubset
{
    private readonly ref struct HarfBuzzSubsetResult
    {
        public ReadOnlySpan<byte> SubsetData { get; }
        public bool HasCmapTable { get; }
        public IReadOnlyList<Tag> InputTables { get; }
        public IDictionary<ushort, ushort> UpdatedGlyphIndexMap { get; }

        public HarfBuzzSubsetResult(ReadOnlySpan<byte> subsetData, bool hasCmapTable, IDictionary<ushort, ushort> updatedGlyphIndexMap, IReadOnlyList<Tag> inputTables)
        {
            SubsetData = subsetData;
            HasCmapTable = hasCmapTable;
            UpdatedGlyphIndexMap = updatedGlyphIndexMap;
            InputTables = inputTables;
        }
    }


    private const ushort NotDefGlyphId = 0;
    private const ushort SpaceCodePoint = (int)' ';
    private const ushort NoBreakSpaceCodePoint = '\u00A0';

    private static readonly ConcurrentDictionary<(string, string), int> FontFaceIndexCache = new();

    private static readonly Lazy<Factory> DWriteFactory = new(() => new Factory(FactoryType.Shared));

    // I would really prefer this to be a set, however given the small size of this list and the fact
    // that the input glyphs list will already be sorted, I think it will end up being faster
    // by using a sorted array.
    private static readonly ushort[] MandatoryCodePoints = [SpaceCodePoint, NoBreakSpaceCodePoint];

    /// <summary>
    /// Subsets a font to contain only those font glyphs that will be used to draw a piece of text.
    /// </summary>
    /// <param name="glyphIndices">The distinct list of glyph indices that will be drawn as part of a text rendering operation.</param>
    /// <param name="codepointToGlyphIndexMap">
    /// Optional reverse-map from codepoint (usually Unicode) back to the indices of the actual glyphs in the original font file.
    /// If passed then the subset font can have its .cmap table repaired with an updated mapping based on the glyph indices
    /// that were in the original font file.
    /// </param>
    /// <param name="rearrangeCmapTable">
    /// Controls whether to repair the .cmap table in the subset font, regardless of whether HarfBuzz updates the
    /// .cmap table, based on the mapping table passed in. This should be set to <b>true</b> when the original font file
    /// contains a format 14 subtable (typically indicating font variation sequences, such as the emoji-vs-text selectors)
    /// and the <paramref name="codepointToGlyphIndexMap"/> is not empty; otherwise it should always be left <b>false</b>.
    /// </param>
    /// <param name="glyphTypeFace">
    /// The WPF GlyphTypeface that represents the font to be subsetted.
    /// </param>
    /// <returns>The subset font data.</returns>
    public static ReadOnlySpan<byte> GetFontBytes(IReadOnlyList<ushort> glyphIndices, IReadOnlyDictionary<ushort, ushort> codepointToGlyphIndexMap,
        bool rearrangeCmapTable, GlyphTypeface glyphTypeFace)
    {
        // pull out the primary font family name and the font face name,
        // regardless of whether they've been localized into the current culture;
        // if that localization is not available then this will pull the values that are
        // in English-United States culture
        var (fontFamilyFaceName, fontFaceFaceName) = GetFontNames(glyphTypeFace);

        // The cache is keyed only by family and face name, so two collections holding identically
        // named faces would share one index. Empty names skip the cache, because they cannot
        // identify a face.
        var fontFaceIndex = !string.IsNullOrEmpty(fontFamilyFaceName) && !string.IsNullOrEmpty(fontFaceFaceName)
            ? FontFaceIndexCache.GetOrAdd((fontFamilyFaceName, fontFaceFaceName), kvp =>
                DetermineFontFaceIndex(glyphTypeFace, kvp.Item1, kvp.Item2))
            : DetermineFontFaceIndex(glyphTypeFace, fontFamilyFaceName, fontFaceFaceName);

        using var fontStream = glyphTypeFace.GetFontStream();
        if (fontStream == null)
            return ReadOnlySpan<byte>.Empty;

        // checked makes fonts larger than int.MaxValue bytes throw instead of wrapping to a
        // negative length.
        var length = checked((int) fontStream.Length);
        var memory = new byte[length];
        fontStream.ReadExactly(memory, 0, length);

        DirectWriteFontData fontData = new()
        {
            FaceIndex = fontFaceIndex,
            Win32Name = fontFamilyFaceName,
            Win32SubName = fontFaceFaceName
        };

        return SubsetFontFromMemory(memory, fontData, glyphIndices, codepointToGlyphIndexMap, rearrangeCmapTable);
    }

    /// <summary>
    /// Subsets a font to contain only those font glyphs that have the indices (IDs) specified in <paramref name="glyphIndices"/>.
    /// </summary>
    /// <param name="glyphIndices">List of glyph indices to retain in the font. This should be distinct and sorted in increasing order.</param>
    /// <param name="codepointToGlyphIndexMap">
    /// List of codepoint values (following the order of the mask values in <see cref="FontSubsetMasks"/>, excluding <see cref="FontSubsetMasks.AllCodepointMasks"/>) to be used when
    /// constructing a new character-mapping (.cmap) table in the subset font. The <paramref name="codepointToGlyphIndexMap"/> list is a
    /// direct index-to-index mapping to the desired new glyph index, i.e. element zero is for glyph ID zero, element 1 is for glyph ID 1, etc.
    /// All unmapped code points (i.e. no glyph at that index is mapped to it) should be set to the reserved zero glyph index.
    /// </param>
    /// <param name="rearrangeCmapTable">
    /// Controls whether to repair the .cmap table in the subset font, regardless of whether HarfBuzz updates the
    /// .cmap table, based on the mapping table passed in. This should be set to <b>true</b> when the original font file
    /// contains a format 14 subtable (typically indicating font variation sequences, such as the emoji-vs-text selectors)
    /// and the <paramref name="codepointToGlyphIndexMap"/> is not empty; otherwise it should always be left <b>false</b>.
    /// </param>
    /// <param name="fontData">
    /// The <see cref="DirectWriteFontData"/> for a font.
    /// </param>
    /// <returns>The subset font data.</returns>
    public static ReadOnlySpan<byte> GetFontBytes(IReadOnlyList<ushort> glyphIndices, IReadOnlyDictionary<ushort, ushort> codepointToGlyphIndexMap,
        bool rearrangeCmapTable, DirectWriteFontData fontData)
    {
        // A usable file path lets HarfBuzz map the file directly, without copying it into managed
        // memory.
        if (!string.IsNullOrEmpty(fontData.FilePath) && DirectWrite.IsValidFontFilePath(fontData.FilePath))
        {
            using var fontBlob = Blob.FromFile(fontData.FilePath);
            // A zero-length blob means HarfBuzz could not read the file, so subsetting it would
            // only produce an empty font.
            if (fontBlob.Length == 0)
            {
                var exception = new FontSubsetException("HarfBuzz loaded an empty font blob", fontData.Win32Name, fontData.Win32SubName)
                {
                    Data =
                    {
                        ["FilePath"] = fontData.FilePath,
                        ["FamilyName"] = fontData.FamilyName ?? "<unknown>",
                        ["FaceIndex"] = fontData.FaceIndex,
                        ["PostscriptName"] = fontData.PostScriptName ?? "<unknown>",
                        ["InputBlobLength"] = fontBlob.Length,
                        ["FontVersion"] = GetFontVersionString(fontData)
                    }
                };
                throw exception;
            }

            return SubsetFont(fontBlob, fontData, glyphIndices, codepointToGlyphIndexMap, rearrangeCmapTable);
        }

        // The font at some point may have come from a font file loaded into memory rather than loaded from a font file, so
        // try to find the original font file bytes of any loaded font files referencing the font
        var managedBytes = DirectWrite.GetManagedBytesForFont(fontData);
        if (managedBytes.Length > 0)
        {
            return SubsetFontFromMemory(
                managedBytes,
                fontData,
                glyphIndices,
                codepointToGlyphIndexMap,
                rearrangeCmapTable);
        }


        // can't subset the font without a valid font
        var argumentException = new ArgumentException("Unable to resolve font")
        {
            Data =
            {
                ["FilePath"] = fontData.FilePath ?? "<unknown>",
                ["FamilyName"] = fontData.FamilyName ?? "<unknown>",
                ["FaceIndex"] = fontData.FaceIndex,
                ["PostscriptName"] = fontData.PostScriptName ?? "<unknown>",
                ["Win32Name"] = fontData.Win32Name ?? "<unknown>",
                ["Win32SubName"] = fontData.Win32SubName ?? "<unknown>",
                ["InvariantStyleString"] = fontData.InvariantStyleString ?? "<unknown>",
                ["OpenTypeStretch"] = fontData.OpenTypeStretch,
                ["OpenTypeWeight"] = fontData.OpenTypeWeight,
                ["FontVersion"] = GetFontVersionString(fontData)
            }
        };
        // The report is sent without waiting, and the empty result tells callers the font could
        // not be resolved.
        Instances.ErrorReporter.SendSilentlyAsync(argumentException).Forget();

        return ReadOnlySpan<byte>.Empty;
    }

    private static ReadOnlySpan<byte> SubsetFontFromMemory(
        ReadOnlyMemory<byte> fontBytes,
        DirectWriteFontData fontData,
        IReadOnlyList<ushort> glyphsToKeep,
        IReadOnlyDictionary<ushort, ushort> codepointToGlyphIndexMap,
        bool rearrangeCmapTable)
    {
        // The blob points straight at the pinned managed bytes and does not copy them. The pin
        // must therefore outlive the blob and every use of the subset; the using order disposes
        // the blob first.
        unsafe
        {
            using var pinnedMemory = fontBytes.Pin();
            using var fontBlob = new Blob((IntPtr)pinnedMemory.Pointer, fontBytes.Length, MemoryMode.ReadOnly);
            return SubsetFont(fontBlob, fontData, glyphsToKeep, codepointToGlyphIndexMap, rearrangeCmapTable);
        }
    }

    private static ReadOnlySpan<byte> SubsetFont(
        Blob fontBlob,
        DirectWriteFontData fontData,
        IReadOnlyList<ushort> glyphsToKeep,
        IReadOnlyDictionary<ushort, ushort> codepointToGlyphIndexMap,
        bool rearrangeCmapTable)
    {
        var length = fontBlob.Length;

        // Cmap rearrangement only makes sense with a mapping to rebuild from, so a null map forces
        // the vector-text path off.
        var subset = SubsetFont(fontBlob, fontData, glyphsToKeep, rearrangeCmapTable && codepointToGlyphIndexMap != null);

        var subsetData = subset.SubsetData;
        // Falls back to the raw HarfBuzz output when there is nothing to remap, when no mapping
        // was supplied, or when HarfBuzz kept its own cmap table and no rearrangement was asked
        // for. An empty subset is returned as is, so callers must treat an empty span as "no
        // font".
        if (subsetData.Length == 0 || codepointToGlyphIndexMap == null || !subset.UpdatedGlyphIndexMap.Any()
            || (!rearrangeCmapTable && subset.HasCmapTable))
            return subset.SubsetData;

        // I *think* if anything, the retained reverse mapping should be fairly stable, but there might be cases
        // where the font has multiple glyphs with the same codepoint, or HarfBuzz might alter the subset font's
        // cmap table directly
        var reverseMap = new Dictionary<uint, ushort>();
        // Each entry pairs a key with an original glyph ID; the key is kept and the original glyph
        // ID is translated into its post-subset ID. Entries whose original glyph was not retained
        // in the subset are dropped rather than mapped to notdef.
        foreach (var (newGlyphId, originalGlyphId) in codepointToGlyphIndexMap)
        {
            if (!subset.UpdatedGlyphIndexMap.TryGetValue(originalGlyphId, out var updatedGlyphId))
                continue;

            reverseMap[newGlyphId] = updatedGlyphId;
        }

        // retain glyph remappings for those glyphs that had no existing codepoint mappings
        foreach (var (glyphId, updatedGlyphId) in subset.UpdatedGlyphIndexMap)
        {
            if (reverseMap.ContainsKey(glyphId) || reverseMap.ContainsValue(updatedGlyphId))
                continue;

            reverseMap[glyphId] = updatedGlyphId;
        }

        try
        {
            var generator = new FontGenerator(subset.SubsetData);
            generator.UpdateCmapTable(reverseMap);
            subsetData = generator.SaveSubfont();
        }
        catch (FontGenerationException fge)
        {
            // Only fills in diagnostic keys the generator did not set itself, so its more specific
            // values survive the rethrow.
            if (fge.Data["FilePath"] == null)
                fge.Data["FilePath"] = fontData.FilePath ?? "<unknown>";
            if (fge.Data["FamilyName"] == null)
                fge.Data["FamilyName"] = fontData.FamilyName ?? "<unknown>";
            if (fge.Data["FullName"] == null)
                fge.Data["FullName"] = fontData.FullName ?? "<unknown>";
            if (fge.Data["FaceIndex"] == null)
                fge.Data["FaceIndex"] = fontData.FaceIndex;
            if (fge.Data["PostscriptName"] == null)
                fge.Data["PostscriptName"] = fontData.PostScriptName ?? "<unknown>";
            if (fge.Data["Win32Name"] == null)
                fge.Data["Win32Name"] = fontData.Win32Name ?? "<unknown>";
            if (fge.Data["Win32SubName"] == null)
                fge.Data["Win32SubName"] = fontData.Win32SubName ?? "<unknown>";
            if (fge.Data["LocaleName"] == null)
                fge.Data["LocaleName"] = fontData.LocaleName ?? "<unknown>";
            if (fge.Data["InvariantStyleString"] == null)
                fge.Data["InvariantStyleString"] = fontData.InvariantStyleString ?? "<unknown>";
            if (fge.Data["OpenTypeStretch"] == null)
                fge.Data["OpenTypeStretch"] = fontData.OpenTypeStretch;
            if (fge.Data["OpenTypeWeight"] == null)
                fge.Data["OpenTypeWeight"] = fontData.OpenTypeWeight;
            if (fge.Data["SimulatedBold"] == null)
                fge.Data["SimulatedBold"] = fontData.SimulatedBold;
            if (fge.Data["SimulatedItalic"] == null)
                fge.Data["SimulatedItalic"] = fontData.SimulatedItalic;
            if (fge.Data["FontVersion"] == null)
                fge.Data["FontVersion"] = GetFontVersionString(fontData);
            if (fge.Data["InputBlobLength"] == null)
                fge.Data["InputBlobLength"] = length;
            if (fge.Data["InputTables"] == null)
                fge.Data["InputTables"] = string.Join(",", subset.InputTables);
            // A bare throw keeps the original stack trace while carrying the enriched Data.
            throw;
        }
            
        return subsetData;
    }

    private static HarfBuzzSubsetResult SubsetFont(
        Blob fontBlob,
        DirectWriteFontData fontData,
        IReadOnlyList<ushort> glyphsToKeep,
        bool isVectorText)
    {
        // An empty glyph list yields a default result whose SubsetData is empty. The caller's
        // length check returns before the null UpdatedGlyphIndexMap is touched.
        if (!glyphsToKeep.Any())
            return new HarfBuzzSubsetResult();

        // HarfBuzz needs a non-negative face index into the collection, so a negative one is
        // rejected with diagnostics attached.
        if (fontData.FaceIndex < 0)
        {
            var exception = new FontSubsetException("Invalid font face index specified", fontData.Win32Name, fontData.Win32SubName)
            {
                Data =
                {
                    ["FilePath"] = fontData.FilePath ?? "<unknown>",
                    ["FamilyName"] = fontData.FamilyName ?? "<unknown>",
                    ["FaceIndex"] = fontData.FaceIndex,
                    ["PostscriptName"] = fontData.PostScriptName ?? "<unknown>",
                    ["FontVersion"] = GetFontVersionString(fontData)
                }
            };
            throw exception;
        }

        using var fontFace = new Face(fontBlob, fontData.FaceIndex);
        using var subsetInput = new HarfBuzzSubsetInput(fontData.Win32Name, fontData.Win32SubName);

        var inputTables = fontFace.Tables;

        // check for presence of CFF or CFF2 tables and add the following tables to the "notouch" set, because changing them would break the CFF font,
        // and retain gids such that other dependent tables don't need to change
        if (inputTables.Any(static t => (uint) t == (uint) FontTableTag.CFF || (uint) t == (uint) FontTableTag.CFF2))
        {
            using var noSubsetTableTag = subsetInput.GetSubsetSet(SubsetSet.NoSubsetTableTag);
            noSubsetTableTag.AddToSet(FontTableTag.CFF, FontTableTag.CFF2, FontTableTag.HHEA,
                FontTableTag.HMTX, FontTableTag.MAXP, FontTableTag.VHEA, FontTableTag.VMTX, FontTableTag.VORG);

            // RetainGids keeps each glyph at its original index, so the updated map becomes an
            // identity map for the kept glyphs.
            subsetInput.Flags |= SubsetFlags.RetainGids | SubsetFlags.PassthroughUnrecognized;
        }

        if (isVectorText)
        {
            // This font was already altered to produce vector text output, hence the GDEF, GPOS
            // and GSUB tables will no longer match the altered glyph indexes
            // To simplify use of this subsetted font we might as well remove those tables entirely
            using var dropTableTagSet = subsetInput.GetSubsetSet(SubsetSet.DropTableTag);
            dropTableTagSet.AddToSet(FontTableTag.GDEF, FontTableTag.GPOS, FontTableTag.GSUB);

            // With the layout tables dropped there is nothing to close over, so no substitution
            // glyphs are pulled into the set.
            subsetInput.Flags |= SubsetFlags.NoLayoutClosure;
        }

        var fullGlyphsToKeep = BuildListForAllGlyphsToKeep(fontFace, glyphsToKeep);

        // The glyph set must be filled before the plan is created, because the plan is built from
        // the input as it stands at that moment.
        using (var glyphSet = subsetInput.CreateGlyphSet())
        {
            foreach (var glyphIndex in fullGlyphsToKeep)
                glyphSet.AddToSet(glyphIndex);
        }

        using var subsetPlan = subsetInput.CreateSubsetPlan(fontFace);
        using var glyphMapFromPlan = subsetPlan.CreateNewMappingFromPlan();
        // The map is read from the plan rather than from the executed font, because HarfBuzz can
        // renumber glyphs when it compacts them.
        var updatedGlyphMap = BuildUpdatedGlyphMap(fullGlyphsToKeep, glyphMapFromPlan, fontData.Win32Name, fontData.Win32SubName);

        using var subsetFont = subsetPlan.ExecutePlan();
        var subsetData = subsetFont.GetBytes();
        // An empty result from a non-empty glyph request means the subset failed, not that there
        // was nothing to keep.
        if (subsetData.Length == 0)
        {
            var exception = new FontSubsetException("HarfBuzz produced an empty font subset", fontData.Win32Name, fontData.Win32SubName)
            {
                Data =
                {
                    ["FilePath"] = fontData.FilePath ?? "<unknown>",
                    ["FamilyName"] = fontData.FamilyName ?? "<unknown>",
                    ["FaceIndex"] = fontData.FaceIndex,
                    ["PostscriptName"] = fontData.PostScriptName ?? "<unknown>",
                    ["GlyphCount"] = glyphsToKeep.Count,
                    ["FontVersion"] = GetFontVersionString(fontData)
                }
            };
            throw exception;
        }

        return new HarfBuzzSubsetResult(subsetData, subsetFont.HasCmapTable(), updatedGlyphMap, inputTables);
    }

    /// <summary>
    /// Returns the requested glyphs plus notdef and the nominal glyphs for space and no-break
    /// space, sorted ascending. This matches the order the HarfBuzz glyph set and the map builder
    /// expect.
    /// </summary>
    private static IList<ushort> BuildListForAllGlyphsToKeep(Face fontFace, IReadOnlyList<ushort> desiredGlyphsToKeep)
    {
        var fullGlyphListToKeep = new List<ushort>(desiredGlyphsToKeep);

        // always include the notdef glyph before subsetting
        if (!fullGlyphListToKeep.Contains(NotDefGlyphId))
            fullGlyphListToKeep.Add(NotDefGlyphId);

        using var font = new HarfBuzzSharp.Font(fontFace);
        foreach (var codePoint in MandatoryCodePoints)
        {
            var glyphFound = font.TryGetNominalGlyph(codePoint, out uint glyphIndex);

            // many fonts do not have an explicit no-break glyph; however the regular space glyph should
            // always be used as a fallback font and retaining it is sufficient in such cases
            if (glyphFound && glyphIndex != NotDefGlyphId && !desiredGlyphsToKeep.Contains((ushort) glyphIndex))
            {
                fullGlyphListToKeep.Add((ushort) glyphIndex);
            }
        }

        fullGlyphListToKeep.Sort();

        return fullGlyphListToKeep;
    }

    private static IDictionary<ushort, ushort> BuildUpdatedGlyphMap(IList<ushort> glyphsToKeep, HarfBuzzMap subsetMap, string fontFamilyName, string fontFaceName)
    {
        var updatedGlyphMap = new Dictionary<ushort, ushort>(glyphsToKeep.Count);
        foreach (var glyphId in glyphsToKeep)
        {
            var newGlyphId = (ushort) subsetMap.GetNewGlyphId(glyphId);
            // A retained non-notdef glyph that maps to notdef means HarfBuzz discarded it. Text
            // would silently render as missing glyphs, so this throws instead.
            if (glyphId != NotDefGlyphId && newGlyphId == NotDefGlyphId)
            {
                var exception = new FontSubsetException("Dropped glyph during font subset operation", fontFamilyName, fontFaceName)
                {
                    Data =
                    {
                        ["GlyphId"] = glyphId
                    }
                };
                throw exception;
            }

            updatedGlyphMap[glyphId] = newGlyphId;
        }

        return updatedGlyphMap;
    }

    private static (string FontFamilyFaceName, string FontFaceFaceName) GetFontNames(GlyphTypeface glyphTypeface)
    {
        var culture = CultureInfo.CurrentUICulture;
        var fallbackCulture = CultureInfo.GetCultureInfo("en-US");

        if (!glyphTypeface.FamilyNames.TryGetValue(culture, out var fontFamilyName)
            && !glyphTypeface.FamilyNames.TryGetValue(fallbackCulture, out fontFamilyName))
        {
            fontFamilyName = string.Empty;
        }

        if (!glyphTypeface.FaceNames.TryGetValue(culture, out var fontFaceName)
            && !glyphTypeface.FaceNames.TryGetValue(fallbackCulture, out fontFaceName))
        {
            fontFaceName = string.Empty;
        }

        return (fontFamilyName?.Trim() ?? string.Empty, fontFaceName?.Trim() ?? string.Empty);
    }

    /// <summary>
    /// The face index comes first from a numeric URI fragment such as "#2". Failing that, it is
    /// found by a name lookup in the system font collection, and 0, the first face, is the
    /// fallback.
    /// </summary>
    private static int DetermineFontFaceIndex(GlyphTypeface glyphTypeface, string fontFamilyName, string fontFaceName)
    {
        var str = glyphTypeface.FontUri?.Fragment.Trim()?.TrimStart('#');
        if (int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out int fragIndex)
            && fragIndex >= 0)
        {
            return fragIndex;
        }

        if (string.IsNullOrEmpty(fontFamilyName) || string.IsNullOrEmpty(fontFaceName))
            return 0;

        using var fontCollection = DWriteFactory.Value.GetSystemFontCollection(false);
        if (!fontCollection.FindFamilyName(fontFamilyName, out var fontFamilyIndex))
            return 0;

        var culture = CultureInfo.CurrentUICulture;
        var fallbackCulture = CultureInfo.GetCultureInfo("en-US");

        string? GetPostScriptName(SharpDX.DirectWrite.Font font)
        {
            if (!font.GetInformationalStrings(InformationalStringId.PostscriptName, out LocalizedStrings postScriptNames))
                return null;

            using (postScriptNames)
            {
                if (!postScriptNames.FindLocaleName(culture.Name, out var index)
                    && !postScriptNames.FindLocaleName(fallbackCulture.Name, out index))
                {
                    index = 0;
                }
                return postScriptNames.GetString(index);
            }   
        }

        try
        {
            using var fontFamily = fontCollection.GetFontFamily(fontFamilyIndex);

            var exceptionReported = false;
            for (var i = 0; i < fontFamily.FontCount; i++)
            {
                try
                {
                    using var font = fontFamily.GetFont(i);
                    using var fontFaceNameStrings = font.FaceNames;
                    if (!fontFaceNameStrings.FindLocaleName(culture.Name, out var index)
                        && !fontFaceNameStrings.FindLocaleName(fallbackCulture.Name, out index))
                    {
                        index = 0;
                    }

                    if (string.Equals(fontFaceNameStrings.GetString(index), fontFaceName, StringComparison.OrdinalIgnoreCase))
                    {
                        using var fontFace = new SharpDX.DirectWrite.FontFace(font);
                        return fontFace.Index;
                    }

                    // check for a postscript face name if the font face name wasn't found
                    var postScriptName = GetPostScriptName(font)?.Trim();
                    // A face is accepted on its PostScript name when that name equals the face
                    // name, or ends with "-" plus the face name. For example, "Foo-BoldItalic"
                    // matches the face "BoldItalic".
                    if (string.IsNullOrEmpty(postScriptName) ||
                        // specified for some poorly converted font families where the
                        // postscript name values omit all spaces
                        !(postScriptName.Equals(fontFaceName, StringComparison.OrdinalIgnoreCase) ||
                        // specified for some font families where the converter
                        // omitted the family name and added a hyphen
                        postScriptName.EndsWith("-" + fontFaceName, StringComparison.OrdinalIgnoreCase)))
                    {
                        continue;
                    }

                    using var fallbackFontFace = new SharpDX.DirectWrite.FontFace(font);
                    return fallbackFontFace.Index;
                }
                catch (SharpDX.SharpDXException e)
                {
                    // Only the first per-font failure in a family is reported, which avoids
                    // flooding the reporter. The loop still tries the remaining fonts.
                    if (exceptionReported)
                        continue;

                    exceptionReported = true;
                    var fontSubsetException = new FontSubsetException(
                        "Caught exception attempting to load a font file", fontFamilyName, fontFaceName, e);

                    Instances.ErrorReporter.SendSilentlyAsync(fontSubsetException).Forget();
                }
            }
        }
        catch (Exception e)
        {
            var fontSubsetException = new FontSubsetException(
                "Caught exception attempting to load a font file", fontFamilyName, fontFaceName, e);

            Instances.ErrorReporter.SendSilentlyAsync(fontSubsetException).Forget();
        }

        return 0;
    }

    private static readonly ConcurrentDictionary<(string PostScriptName, string FontFamilyName, string FontSubFamilyName), string> FontVersionCache = new();

    private static string GetFontVersionString(DirectWriteFontData fontData)
    {
        // With no identifying names at all, every font in the collection would match, so the
        // lookup is skipped.
        if (fontData == (DirectWriteFontData) null!
            || (string.IsNullOrEmpty(fontData.PostScriptName)
                && string.IsNullOrEmpty(fontData.Win32Name)
                && string.IsNullOrEmpty(fontData.Win32SubName)))
        {
            return "<unknown>";
        }

        // Version lookups walk the entire system collection, so results are cached per name
        // triple, including the "<unknown>" failures.
        return FontVersionCache.GetOrAdd(
            (
                PostScriptName: fontData.PostScriptName ?? string.Empty,
                FontFamilyName: fontData.Win32Name ?? string.Empty,
                FontSubFamilyName: fontData.Win32SubName ?? string.Empty
            ),
            _ => GetFontVersionFromDWrite(fontData));
    }

    private static string GetFontVersionFromDWrite(DirectWriteFontData fontData)
    {
        try
        {
            using var fontCollection = DWriteFactory.Value.GetSystemFontCollection(false);
            for (var i = 0; i < fontCollection.FontFamilyCount; i++)
            {
                try
                {
                    using var fontFamily = fontCollection.GetFontFamily(i);
                    for (var j = 0; j < fontFamily.FontCount; j++)
                    {
                        try
                        {
                            using var font = fontFamily.GetFont(j);
                            if (!MatchesFontIdentity(font, fontData))
                                continue;

                            return GetInformationalString(font, InformationalStringId.VersionStrings, fontData.LocaleName) ?? "<unknown>";
                        }
                        catch (SharpDX.SharpDXException) { }
                    }
                }
                catch (SharpDX.SharpDXException) { }
            }
        }
        catch
        {
        }

        return "<unknown>";
    }

    private static bool MatchesFontIdentity(SharpDX.DirectWrite.Font font, DirectWriteFontData fontData)
    {
        return MatchesInformationalString(font, InformationalStringId.PostscriptName, fontData.PostScriptName, fontData.LocaleName) &&
               MatchesInformationalString(font, InformationalStringId.Win32FamilyNames, fontData.Win32Name, fontData.LocaleName) &&
               MatchesInformationalString(font, InformationalStringId.Win32SubFamilyNames, fontData.Win32SubName, fontData.LocaleName);
    }

    private static bool MatchesInformationalString(
        SharpDX.DirectWrite.Font font,
        InformationalStringId stringId,
        string? expectedValue,
        string? localeName)
    {
        // An empty expected value counts as a match, which means partially known identities match
        // the first font agreeing on the fields that are present.
        return string.IsNullOrEmpty(expectedValue) ||
               string.Equals(GetInformationalString(font, stringId, localeName), expectedValue, StringComparison.OrdinalIgnoreCase);
    }

    private static string? GetInformationalString(SharpDX.DirectWrite.Font font, InformationalStringId stringId, string? localeName)
    {
        if (!font.GetInformationalStrings(stringId, out SharpDX.DirectWrite.LocalizedStrings strings))
            return null;

        using (strings)
        {
            // Missing locales fall back to en-US and then to the first entry, so a string is
            // returned whenever the font has any.
            var candidateLocaleName = string.IsNullOrEmpty(localeName) ? "en-US" : localeName;
            if (!strings.FindLocaleName(candidateLocaleName, out var index) &&
                !strings.FindLocaleName("en-US", out index))
            {
                index = 0;
            }

            return strings.GetString(index);
        }
    }
}
