/*
 * Declares every paragraph property as abstract and builds value equality, hashing and a readable
 * summary on top of them. All three read through the overridden getters, so for BlockStyle they
 * work on effective values, inherited and scaled ones included, rather than on explicit settings.
 * Equals and GetHashCode cover the same sixteen properties; ItemNumber, IsStyleApplied and the two
 * factories take no part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Text
{

    /// <summary>
    /// A base implementation for paragraph styles to provide common functionality.
    /// </summary>
    [Serializable]
    public abstract class BlockStyleBase
        : StyleBase, IBlockStyle, IEquatable<IBlockStyle>
    {
        /// <inheritdoc />
        public abstract ISpanStyle BaseSpanStyle { get; set; }

        /// <inheritdoc />
        public abstract FlowDirection? FlowDirection { get; set; }

        /// <inheritdoc />
        public abstract float? LeadingMargin { get; set; }

        /// <inheritdoc />
        public abstract float? TrailingMargin { get; set; }

        /// <inheritdoc />
        public abstract float? FirstLineMargin { get; set; }

        /// <inheritdoc />
        public abstract TextAlign? Justification { get; set; }

        /// <inheritdoc />
        public abstract float? DefaultTabStop { get; set; }

        /// <inheritdoc />
        public abstract IEnumerable<float>? CustomTabStops { get; set; }

        /// <inheritdoc />
        public abstract IListStyle? ListStyle { get; set; }

        /// <inheritdoc />
        public abstract int? ItemNumber { get; set; }

        /// <inheritdoc />
        public abstract int? IndentLevel { get; set; }

        /// <inheritdoc />
        public abstract LineSpacingRule? LineSpacingRule { get; set; }

        /// <inheritdoc />
        public abstract float? LineSpacing { get; set; }

        /// <inheritdoc />
        public abstract float? IndentSize { get; set; }

        /// <inheritdoc />
        public abstract float? SpacingBefore { get; set; }

        /// <inheritdoc />
        public abstract float? SpacingAfter { get; set; }

        /// <inheritdoc />
        public abstract ITextStyleRef TextStyle { get; set; }

        /// <inheritdoc />
        public abstract bool IsStyleApplied { get; set; }

        /// <inheritdoc />
        public abstract ITextStyleFactory TextStyleFactory { get; set; }

        /// <inheritdoc />
        public abstract IThemeTextStyleFactory ThemeTextStyleFactory { get; set; }

        /// <inheritdoc />
        public abstract IBlockStyle ExplicitProperties { get; }

        /// <summary>
        /// Null never counts as equal, and the same instance is equal without any property being
        /// compared.
        /// </summary>
        public bool Equals(IBlockStyle? other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // The static object.Equals handles null on either side and boxes the nullable values,
            // so two unset values compare equal and an unset value never equals a set one. Custom
            // tab stops go through SequenceEqual so that their contents are compared rather than
            // their references.
            return Equals(other.BaseSpanStyle, BaseSpanStyle) && Equals(other.FlowDirection, FlowDirection) &&
                   Equals(other.LeadingMargin, LeadingMargin) && Equals(other.TrailingMargin, TrailingMargin) &&
                   Equals(other.Justification, Justification) && Equals(other.FirstLineMargin, FirstLineMargin) &&
                   Equals(other.DefaultTabStop, DefaultTabStop) &&
                   SequenceEqual(other.CustomTabStops, CustomTabStops) && Equals(other.ListStyle, ListStyle) &&
                   Equals(other.IndentLevel, IndentLevel) && Equals(other.LineSpacingRule, LineSpacingRule) &&
                   Equals(other.LineSpacing, LineSpacing) && Equals(other.IndentSize, IndentSize) &&
                   Equals(other.SpacingBefore, SpacingBefore) && Equals(other.SpacingAfter, SpacingAfter) && 
                   Equals(other.TextStyle, TextStyle);
        }

        /// <summary>
        /// Compares elements in order, and null equals only null. So a null sequence and an empty
        /// one differ, and 10, 20 does not equal 20, 10.
        /// </summary>
        private static bool SequenceEqual(IEnumerable<float>? a, IEnumerable<float>? b)
        {
            // Null check
            if (a is null || b is null)
            {
                return Equals(a, b);
            }

            return a.SequenceEqual(b);
        }

        /// <inheritdoc />
        public override bool Equals(object? obj)
        {
            // Any object that is not an IBlockStyle becomes null through the cast and so compares
            // as unequal.
            return Equals(obj as IBlockStyle);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // unchecked lets the chain wrap on overflow instead of throwing. Each step multiplies
            // the running hash by 397 and XORs in the next property's hash, using 0 for an unset
            // value.
            unchecked
            {
                var hashCode = BaseSpanStyle != null ? BaseSpanStyle.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (FlowDirection.HasValue ? FlowDirection.Value.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (LeadingMargin.HasValue ? LeadingMargin.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (TrailingMargin.HasValue ? TrailingMargin.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Justification.HasValue ? Justification.Value.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (FirstLineMargin.HasValue ? FirstLineMargin.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (DefaultTabStop.HasValue ? DefaultTabStop.GetHashCode() : 0);
                // Tab stops are folded in order with the same 397 scheme, which matches the
                // ordered comparison in SequenceEqual; a null sequence and an empty one both
                // contribute 0.
                hashCode = (hashCode * 397) ^ (CustomTabStops != null ? CustomTabStops.Aggregate(0, (hash, stop) => (hash * 397) ^ stop.GetHashCode()) : 0);
                hashCode = (hashCode * 397) ^ (ListStyle != null ? ListStyle.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (IndentLevel.HasValue ? IndentLevel.Value : 0);
                hashCode = (hashCode * 397) ^ (LineSpacingRule.HasValue ? LineSpacingRule.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (LineSpacing.HasValue ? LineSpacing.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (IndentSize.HasValue ? IndentSize.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SpacingBefore.HasValue ? SpacingBefore.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SpacingAfter.HasValue ? SpacingAfter.GetHashCode() : 0);
                // The hash follows current effective values, so it changes whenever a property,
                // the text style or a factory changes. A style held in a hashed collection must
                // not be altered while it is there.
                hashCode = (hashCode * 397) ^ (TextStyle != null ? TextStyle.GetHashCode() : 0);
                return hashCode;
            }
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Collects one label for each property that has a value, in declaration order.
            var properties = new List<string>();

            // The base span style is listed only when it differs from SpanStyles.None.
            if (!Equals(BaseSpanStyle, SpanStyles.None))
            {
                properties.Add(string.Format("Base Text Style: {0}", BaseSpanStyle));
            }
            if (FlowDirection.HasValue)
            {
                properties.Add(string.Format("Flow: {0}", FlowDirection));
            }

            if (LeadingMargin.HasValue)
            {
                properties.Add(string.Format("Leading: {0}", LeadingMargin));
            }

            if (TrailingMargin.HasValue)
            {
                properties.Add(string.Format("Trailing: {0}", TrailingMargin));
            }

            if (FirstLineMargin.HasValue)
            {
                properties.Add(string.Format("Indent: {0}", FirstLineMargin));
            }

            if (Justification.HasValue)
            {
                // Justification is added as its bare enum name, with no label.
                properties.Add(Justification.ToString());
            }

            if (DefaultTabStop.HasValue)
            {
                properties.Add(string.Format("Default Tab: {0}", DefaultTabStop));
            }

            if (CustomTabStops != null)
            {
                // A non-null but empty sequence still adds the label, with nothing after it.
                properties.Add(string.Format("Custom Tabs: {0}", string.Join(", ", CustomTabStops.Select(i => i.ToString()).ToArray())));
            }

            if (ListStyle != null)
            {
                properties.Add(ListStyle.ToString());
            }

            if (IndentLevel.HasValue)
            {
                properties.Add(string.Format("Level: {0}", IndentLevel));
            }

            if (LineSpacingRule.HasValue)
            {
                properties.Add(string.Format("LineSpacingRule: {0}", LineSpacingRule));
            }

            if (LineSpacing.HasValue)
            {
                properties.Add(string.Format("LineSpacing: {0}", LineSpacing));
            }

            if (IndentSize.HasValue)
            {
                properties.Add(string.Format("IndentSize: {0}", IndentSize));
            }

            if (SpacingBefore.HasValue)
            {
                properties.Add(string.Format("SpacingBefore: {0}", SpacingBefore));
            }

            if (SpacingAfter.HasValue)
            {
                properties.Add(string.Format("SpacingAfter: {0}", SpacingAfter));
            }

            if (TextStyle is not null)
            {
                properties.Add(string.Format("Style: {0}", TextStyle));
            }

            // With no labels the result is the word None; otherwise labels are joined by a comma
            // and a space, for example "Leading: 10, Level: 1".
            return properties.Count > 0
                ? string.Join(", ", properties.ToArray())
                : "None";
        }

    }
}
