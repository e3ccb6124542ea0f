using System;
using System.Collections.Concurrent;
using SharpDX.DirectWrite;
using FontStyle = System.Drawing.FontStyle;

namespace Zaldaren.Drawing.DirectWrite;

/// <summary>
/// Process-wide caches shared across threads. Only family-index entries can be removed; the other
/// three caches keep every entry for the life of the process.
/// </summary>
internal static class DirectWriteFontCache
{
    /// <summary>
    /// Stored in place of a null lookup result, so a font that wasn't found is remembered and its
    /// lookup isn't repeated for that key. Callers never receive it.
    /// </summary>
    private static readonly DirectWriteFontData FontNotFoundDataInstance = new()
    {
        FamilyName = string.Empty,
        FullName = string.Empty,
        PostScriptName = string.Empty,
        Win32Name = string.Empty,
        Win32SubName = string.Empty,
    };

    /// <summary>
    /// Maps the GDI font family name to the index in the DWrite <see cref="FontFamily"/> collection.
    /// </summary>
    private static readonly ConcurrentDictionary<string, int> GdiFontToFamilyIndexCache = new();

    /// <summary>
    /// Maps the zero-based index of the DWrite font family collection to an array of metadata for its fonts.
    /// </summary>
    private static readonly ConcurrentDictionary<int, DirectWriteFontData[]> FamilyIndexToFontDataCache = new();

    /// <summary>
    /// Maps both a GDI font family <see langword="string"/> and a number of common GDI attributes to
    /// metadata for an actual resolved DWrite font face
    /// </summary>
    private static readonly ConcurrentDictionary<(string GdiFontName, FontStyle GdiFontStyle), DirectWriteFontData>
        GdiToDWriteFontDataCache = new();

    /// <summary>
    /// Maps an actual font family name as reported by DWrite to the file path and the
    /// face index within the font file, where the font is located
    /// </summary>
    private static readonly ConcurrentDictionary<(string FullName, string PostScriptName), (string FilePath, int FaceIndex)> FontFilePathCache = new();

    public static bool TryGetFamilyIndex(string gdiFontName, out int index)
    {
        return GdiFontToFamilyIndexCache.TryGetValue(gdiFontName, out index);
    }

    public static void SetFamilyIndex(string gdiFontName, int index)
    {
        // Overwrites any index already cached for the name.
        GdiFontToFamilyIndexCache[gdiFontName] = index;
    }

    public static void RemoveFamilyIndex(string gdiFontName)
    {
        // A name that isn't cached is ignored.
        GdiFontToFamilyIndexCache.TryRemove(gdiFontName, out _);
    }

    public static DirectWriteFontData GetOrAddMatchingFontData((string gdiFontName, FontStyle fontStyle) key, Func<DirectWriteFontData> addFunc)
    {
        // Under concurrent calls for the same key addFunc may run more than once; only one result
        // is kept.
        var data = GdiToDWriteFontDataCache.GetOrAdd(key, _ => addFunc() ?? FontNotFoundDataInstance);
        // Reference check, not record equality, so only the sentinel itself maps back to null.
        return !ReferenceEquals(data, FontNotFoundDataInstance) ? data : null;
    }

    public static DirectWriteFontData[] GetOrAddFamilyFontData(int familyIndex, Func<DirectWriteFontData[]> addFunc)
    {
        // A negative index returns null without calling addFunc or caching. A null array from
        // addFunc is cached and returned on later calls.
        return familyIndex >= 0
            ? FamilyIndexToFontDataCache.GetOrAdd(familyIndex, _ => addFunc())
            : null;
    }

    public static (string FilePath, int FaceIndex) GetOrResolveFilePath((string Win32SubName, string PostScriptName) key, Func<(string FilePath, int FaceIndex)> resolve)
    {
        // Caches only when both names are present; otherwise resolve runs on every call. Tuple
        // element names don't affect key equality, so keys match by position.
        return !string.IsNullOrEmpty(key.PostScriptName) && !string.IsNullOrEmpty(key.Win32SubName)
            ? FontFilePathCache.GetOrAdd(key, _ => resolve())
            : resolve();
    }
}
