/*
 * Immutable key that bundles eight span-style selection attributes and compares them field by
 * field. The constructor stores every field and then computes the hash once, so GetHashCode only
 * returns a cached number. Because no field can change afterwards, that number stays consistent
 * with Equals. Both Equals overloads and the == and != operators end in the same field-by-field
 * comparison, so instances behave as values in dictionaries and sets.
 */
using System;
using System.Drawing;
using Zaldaren.Enums;

namespace Zaldaren.Text 
{
    internal sealed class SpanStyleThemeCompareProperties : IEquatable<SpanStyleThemeCompareProperties>
    {
        private readonly int hashCode;
        private readonly BoolState selectionEffect;
        private readonly Color selectionHighlightColor;
        private readonly Guid selectionHyperlinkId;
        private readonly Color selectionColor;
        private readonly string selectionFontName;
        private readonly float? selectionFontSize;
        private readonly FontStyle selectionFontStyle;
        private readonly bool selectionAllCaps;

        public SpanStyleThemeCompareProperties(BoolState selectionEffect, Guid selectionHyperlinkId, Color selectionColor, Color selectionHighlightColor, string selectionFontName, float? selectionFontSize, FontStyle selectionFontStyle, bool selectionAllCaps)
        {
            this.selectionEffect = selectionEffect;
            this.selectionHyperlinkId = selectionHyperlinkId;
            this.selectionColor = selectionColor;
            this.selectionHighlightColor = selectionHighlightColor;
            this.selectionFontName = selectionFontName;
            this.selectionFontSize = selectionFontSize;
            this.selectionFontStyle = selectionFontStyle;
            this.selectionAllCaps = selectionAllCaps;
            // Runs last so that every field it reads is already assigned; if it ran earlier it
            // would hash default values, and equal instances could then report different hashes.
            hashCode = CalculateHashCode();
        }

        public BoolState SelectionEffect { get { return selectionEffect; }}
        public Guid SelectionHyperlinkId { get { return selectionHyperlinkId; } }
        public Color SelectionColor { get { return selectionColor; } }
        public Color SelectionHighlightColor { get { return selectionHighlightColor; } }
        public string SelectionFontName { get { return selectionFontName; } }
        public float? SelectionFontSize { get { return selectionFontSize; } }
        public FontStyle SelectionFontStyle { get { return selectionFontStyle; } }
        public bool SelectionAllCaps { get { return selectionAllCaps; } }

        /// <summary>
        /// Font names are compared ordinally and case-sensitively, so "Arial" and "arial" differ,
        /// and null equals only null. For the nullable size, two nulls are equal but null never
        /// equals a number. The reference check is only a shortcut before the eight comparisons.
        /// </summary>
        public bool Equals(SpanStyleThemeCompareProperties other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return selectionEffect == other.selectionEffect &&
                selectionHighlightColor.Equals(other.selectionHighlightColor) &&
                selectionHyperlinkId.Equals(other.selectionHyperlinkId) &&
                selectionColor.Equals(other.selectionColor) &&
                string.Equals(selectionFontName, other.selectionFontName, StringComparison.Ordinal) &&
                selectionFontSize.Equals(other.selectionFontSize) &&
                selectionFontStyle == other.selectionFontStyle &&
                selectionAllCaps.Equals(other.selectionAllCaps);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // The type test makes any other object compare unequal instead of throwing on the
            // cast; the class is sealed, so passing the test means the exact type.
            return obj is SpanStyleThemeCompareProperties && Equals((SpanStyleThemeCompareProperties)obj);
        }

        public override int GetHashCode()
        {
            return hashCode;
        }

        /// <summary>
        /// Each step multiplies the running value by 397 and XORs in the next field's hash, so
        /// field order changes the result. For example, effect value 1 gives 397 before the
        /// highlight colour is mixed in. The unchecked block lets overflow wrap instead of
        /// throwing, and a null font name contributes 0 to match how Equals treats null.
        /// </summary>
        private int CalculateHashCode()
        {
            unchecked
            {
                int hashCode = (int)selectionEffect;
                hashCode = (hashCode * 397) ^ selectionHighlightColor.GetHashCode();
                hashCode = (hashCode * 397) ^ selectionHyperlinkId.GetHashCode();
                hashCode = (hashCode * 397) ^ selectionColor.GetHashCode();
                hashCode = (hashCode * 397) ^ (selectionFontName is null ? 0 : selectionFontName.GetHashCode());
                hashCode = (hashCode * 397) ^ selectionFontSize.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)selectionFontStyle;
                hashCode = (hashCode * 397) ^ selectionAllCaps.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// object.Equals returns true for two nulls and false when only one side is null; otherwise
        /// it calls the overridden Equals, so the operators never dereference null.
        /// </summary>
        public static bool operator ==(
            SpanStyleThemeCompareProperties left,
            SpanStyleThemeCompareProperties right)
        {
            return object.Equals(left, right);
        }

        public static bool operator !=(
            SpanStyleThemeCompareProperties left,
            SpanStyleThemeCompareProperties right)
        {
            return !object.Equals(left, right);
        }
    }
}
