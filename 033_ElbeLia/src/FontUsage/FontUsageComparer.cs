/*
 * Treats two FontUsage records as equal when the font name matches ignoring case, location type,
 * source and display source match exactly, and both point to the very same scene, slide and shape
 * objects. The hash code mixes those same seven fields, so records that compare equal always hash
 * alike.
 */
using System;
using System.Collections.Generic;

namespace ElbeLia.FontUsage
{
    internal sealed class FontUsageComparer : IEqualityComparer<FontUsage>
    {
        /// <summary>
        /// The comparer holds no state, so the private constructor limits callers to this one
        /// shared instance.
        /// </summary>
        public static readonly FontUsageComparer Instance = new FontUsageComparer();

        private FontUsageComparer()
        {
        }

        public bool Equals(FontUsage x, FontUsage y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            // "arial" and "Arial" count as the same font, but the other text fields must match
            // exactly. The scene, slide and shape must be identical instances; objects that are
            // merely equal do not match.
            return string.Equals(x.FontName, y.FontName, StringComparison.OrdinalIgnoreCase)
                && string.Equals(x.LocationType, y.LocationType, StringComparison.Ordinal)
                && string.Equals(x.Source, y.Source, StringComparison.Ordinal)
                && string.Equals(x.DisplaySource, y.DisplaySource, StringComparison.Ordinal)
                && ReferenceEquals(x.Scene, y.Scene)
                && ReferenceEquals(x.Slide, y.Slide)
                && ReferenceEquals(x.Shape, y.Shape);
        }

        public int GetHashCode(FontUsage obj)
        {
            // unchecked lets the multiply-by-397 and XOR steps wrap on overflow instead of
            // throwing.
            unchecked
            {
                // This uses the same case-insensitive rule as Equals, so names that differ only in
                // case hash the same. Null strings hash as the empty string.
                int hash = StringComparer.OrdinalIgnoreCase.GetHashCode(obj.FontName ?? string.Empty);
                hash = (hash * 397) ^ StringComparer.Ordinal.GetHashCode(obj.LocationType ?? string.Empty);
                hash = (hash * 397) ^ StringComparer.Ordinal.GetHashCode(obj.Source ?? string.Empty);
                hash = (hash * 397) ^ StringComparer.Ordinal.GetHashCode(obj.DisplaySource ?? string.Empty);
                // A null context object adds 0. A shared instance always gives the same value,
                // which keeps this consistent with the reference checks in Equals.
                hash = (hash * 397) ^ (obj.Scene?.GetHashCode() ?? 0);
                hash = (hash * 397) ^ (obj.Slide?.GetHashCode() ?? 0);
                hash = (hash * 397) ^ (obj.Shape?.GetHashCode() ?? 0);
                return hash;
            }
        }
    }
}
