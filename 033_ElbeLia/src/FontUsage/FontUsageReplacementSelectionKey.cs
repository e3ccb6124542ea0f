/*
 * Identifies one stored replacement selection, either for a whole source font (a group key) or for
 * one specific usage of that font. A group key compares only the font name, ignoring case. A usage
 * key also compares location type, source and display source ordinally, and scene, slide and shape
 * by object identity. A group key never equals a usage key, and GetHashCode follows the same rules
 * so the key works in Dictionary and HashSet.
 */
using System;
using Zaldaren.Design;

namespace ElbeLia.FontUsage;

internal readonly struct FontUsageReplacementSelectionKey : IEquatable<FontUsageReplacementSelectionKey>
{
    /// <summary>
    /// Selects which comparison applies; group keys leave every other field null.
    /// </summary>
    private readonly bool isGroupKey;
    private readonly string fontName;
    private readonly string locationType;
    private readonly string source;
    private readonly string displaySource;
    private readonly IScene scene;
    private readonly ISlideBase slide;
    private readonly IShape shape;

    private FontUsageReplacementSelectionKey(
        bool isGroupKey,
        string fontName,
        string locationType,
        string source,
        string displaySource,
        IScene scene,
        ISlideBase slide,
        IShape shape)
    {
        this.isGroupKey = isGroupKey;
        this.fontName = fontName;
        this.locationType = locationType;
        this.source = source;
        this.displaySource = displaySource;
        this.scene = scene;
        this.slide = slide;
        this.shape = shape;
    }

    public static FontUsageReplacementSelectionKey ForGroup(string sourceFontName)
    {
        return new FontUsageReplacementSelectionKey(
            true,
            sourceFontName,
            null,
            null,
            null,
            null,
            null,
            null);
    }

    /// <summary>
    /// The usage must not be null, since its members are read directly.
    /// </summary>
    public static FontUsageReplacementSelectionKey ForUsage(FontUsage usage)
    {
        return new FontUsageReplacementSelectionKey(
            false,
            usage.FontName,
            usage.LocationType,
            usage.Source,
            usage.DisplaySource,
            usage.Scene,
            usage.Slide,
            usage.Shape);
    }

    public bool Equals(FontUsageReplacementSelectionKey other)
    {
        if (isGroupKey != other.isGroupKey)
        {
            return false;
        }

        if (isGroupKey)
        {
            return string.Equals(fontName, other.fontName, StringComparison.OrdinalIgnoreCase);
        }

        // Scene, slide and shape match only as the same instances, so a usage whose design objects
        // were replaced by new instances no longer finds its old selection.
        return string.Equals(fontName, other.fontName, StringComparison.OrdinalIgnoreCase) &&
            string.Equals(locationType, other.locationType, StringComparison.Ordinal) &&
            string.Equals(source, other.source, StringComparison.Ordinal) &&
            string.Equals(displaySource, other.displaySource, StringComparison.Ordinal) &&
            ReferenceEquals(scene, other.scene) &&
            ReferenceEquals(slide, other.slide) &&
            ReferenceEquals(shape, other.shape);
    }

    public override bool Equals(object obj)
    {
        return obj is FontUsageReplacementSelectionKey other && Equals(other);
    }

    public override int GetHashCode()
    {
        // Unchecked lets the multiplications wrap on overflow rather than throw when overflow
        // checking is on.
        unchecked
        {
            var hashCode = isGroupKey.GetHashCode();
            // The case-insensitive comparer gives "Arial" and "ARIAL" the same hash, as Equals
            // requires, and a null name is hashed as an empty one.
            hashCode = (hashCode * 397) ^ StringComparer.OrdinalIgnoreCase.GetHashCode(fontName ?? string.Empty);
            if (isGroupKey)
            {
                // Group keys stop here, just as Equals ignores the remaining fields for them.
                return hashCode;
            }

            hashCode = (hashCode * 397) ^ StringComparer.Ordinal.GetHashCode(locationType ?? string.Empty);
            hashCode = (hashCode * 397) ^ StringComparer.Ordinal.GetHashCode(source ?? string.Empty);
            hashCode = (hashCode * 397) ^ StringComparer.Ordinal.GetHashCode(displaySource ?? string.Empty);
            // A null design object adds 0; otherwise its own hash is used, which is the same for
            // the same instance.
            hashCode = (hashCode * 397) ^ (scene?.GetHashCode() ?? 0);
            hashCode = (hashCode * 397) ^ (slide?.GetHashCode() ?? 0);
            hashCode = (hashCode * 397) ^ (shape?.GetHashCode() ?? 0);
            return hashCode;
        }
    }
}
