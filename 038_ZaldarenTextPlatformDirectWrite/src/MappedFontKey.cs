/*
 * Value key made of a GDI face name, character set, point size, weight and simulations. Two keys
 * are equal when the names match ordinally, the sizes lie within 1e-05 of each other, and the
 * other fields match exactly.
 */
namespace Zaldaren.Text.Platform.DirectWrite
{
    using System;

    using Zaldaren.Utility;

    using SharpDX.DirectWrite;

    /// <summary>
    /// MappedFontKey is an immutable key for finding a DirectWrite font mapped from a GDI font on the same machine.
    /// </summary>
    internal sealed class MappedFontKey : IEquatable<MappedFontKey>
    {
        private readonly string faceName;

        private readonly int charSet;

        private readonly float fontSizePoints;

        private readonly FontWeight fontWeight;

        private readonly FontSimulations fontSimulations;

        public MappedFontKey(
            string faceName,
            int charSet,
            float fontSizePoints,
            FontWeight fontWeight,
            FontSimulations fontSimulations)
        {
            this.faceName = faceName;
            this.charSet = charSet;
            this.fontSizePoints = fontSizePoints;
            this.fontWeight = fontWeight;
            this.fontSimulations = fontSimulations;
        }

        public bool Equals(MappedFontKey other)
        {
            if (other == null)
            {
                return false;
            }

            // A null key is never equal, and the size is compared with a tolerance instead of
            // exact equality.
            return string.Equals(this.faceName, other.faceName, StringComparison.Ordinal) && this.charSet == other.charSet
                   && FloatingPointHelper.Equal(this.fontSizePoints, other.fontSizePoints, 1e-05)
                   && this.fontWeight == other.fontWeight && this.fontSimulations == other.fontSimulations;
        }

        public override bool Equals(object obj)
        {
            // Any object that is not a MappedFontKey becomes null and so compares unequal.
            return this.Equals(obj as MappedFontKey);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Folds each field's hash in turn with the 17 and 23 multipliers. The unchecked
                // block lets the products wrap around instead of throwing.
                int hash = 17;
                hash = hash * 23 + this.faceName.GetHashCode();
                hash = hash * 23 + this.charSet.GetHashCode();
                hash = hash * 23 + this.fontSizePoints.GetHashCode();
                hash = hash * 23 + this.fontWeight.GetHashCode();
                hash = hash * 23 + this.fontSimulations.GetHashCode();
                return hash;
            }
        }
    }
}
