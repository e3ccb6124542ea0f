/*
 * Builds and combines paragraph-level block styles: preset styles, a fully populated default, and
 * helpers that merge, compare, diff or rescale IBlockStyle instances. Stacked layers styles so
 * that earlier ones take precedence, Common reduces a selection to its shared values, DeltaStacked
 * computes the change between a source and a destination style, and Scaled multiplies length
 * properties by a factor. The character-level BaseSpanStyle and the ListStyle are never merged
 * here directly; each operation hands them to the matching SpanStyles or ListStyles helper and
 * treats every other property field by field.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Text
{
    public static class BlockStyles
    {
        /// <summary>
        /// Used as the LineSpacing of DefaultBase, so the default line spacing and this constant
        /// cannot drift apart.
        /// </summary>
        public static readonly float DefaultLineSpacing = 20f;
        /// <summary>
        /// Sets every block property explicitly, which makes it suitable as the last entry of a
        /// Stacked call, where it fills whatever the earlier styles leave unset.
        /// </summary>
        public static readonly IBlockStyle DefaultBase = new BlockStyle()
        {
            BaseSpanStyle = SpanStyles.DefaultBase,
            FlowDirection = Enums.FlowDirection.LeftToRight,
            LeadingMargin = 0,
            TrailingMargin = 0,
            FirstLineMargin = 0,
            Justification = TextAlign.Leading,
            DefaultTabStop = 48,
            CustomTabStops = Enumerable.Empty<float>(),
            ListStyle = ListStyles.None,
            IndentLevel = 0,
            LineSpacingRule = LineSpacingRule.SinglePt5,
            LineSpacing = DefaultLineSpacing,
            IndentSize = 36,
            SpacingBefore = 0,
            SpacingAfter = 0
        };
        /// <summary>
        /// Wraps DefaultBase once at type initialisation, so every caller of DefaultTheme shares
        /// this single instance.
        /// </summary>
        public static readonly DynamicBlockStyle DefaultTheme = new DynamicBlockStyle(DefaultBase);
        /// <summary>
        /// A getter rather than a field, so each access yields a fresh BlockStyle and changes made
        /// by one caller are not seen by another.
        /// </summary>
        public static IBlockStyle None
        {
            get { return new BlockStyle(); }
        }
        /// <summary>
        /// Each preset below sets exactly one property and leaves the rest unset, so it can be
        /// stacked in front of another style to override only that property.
        /// </summary>
        public static readonly IBlockStyle LeftToRight = new BlockStyle() {FlowDirection = Enums.FlowDirection.LeftToRight};
        public static readonly IBlockStyle RightToLeft = new BlockStyle() {FlowDirection = Enums.FlowDirection.RightToLeft};
        public static readonly IBlockStyle Leading = new BlockStyle() {Justification = TextAlign.Leading};
        public static readonly IBlockStyle Trailing = new BlockStyle() {Justification = TextAlign.Trailing};
        public static readonly IBlockStyle Left = new BlockStyle() {Justification = TextAlign.Left};
        public static readonly IBlockStyle Right = new BlockStyle() {Justification = TextAlign.Right};
        public static readonly IBlockStyle Center = new BlockStyle() {Justification = TextAlign.Center};
        public static readonly IBlockStyle Justified = new BlockStyle() {Justification = TextAlign.Justify};
        /// <summary>
        /// Like None, this returns a new instance on every access, but of type AppliedBlockStyle.
        /// </summary>
        public static IBlockStyle EmptyStyle
        {
            get { return new AppliedBlockStyle(); }
        }

        public static IBlockStyle ForListStyle(IListStyle listStyle)
        {
            return new BlockStyle() {ListStyle = listStyle};
        }

        public static IBlockStyle ForIndentLevel(int level)
        {
            return new BlockStyle() {IndentLevel = level};
        }

        /// <summary>
        /// Casts the params array so that the call reaches the IEnumerable overload instead of
        /// recursing into this one.
        /// </summary>
        public static IBlockStyle Stacked(params IBlockStyle[] styles)
        {
            return Stacked((IEnumerable<IBlockStyle>) styles);
        }

        /// <summary>
        /// Null entries are dropped, then each property takes the first value that is non-null or
        /// HasValue, so earlier styles win. For example, Stacked(Center, DefaultBase) gives Center
        /// justification and takes every other value from DefaultBase. On an empty list, the
        /// nullable properties come out unset. Custom tab stops are materialised with ToList, so
        /// the result does not hold the source style's lazy sequence.
        /// </summary>
        public static IBlockStyle Stacked(IEnumerable<IBlockStyle> styles)
        {
            var list = styles.Where(s => s != null).ToList();
            return new BlockStyle()
            {
                BaseSpanStyle = SpanStyles.BaseStacked(list.Select(s => s.BaseSpanStyle)),
                TextStyle = list.Select(s => s.TextStyle).FirstOrDefault(v => v != null),
                TextStyleFactory = list.Select(s => s.TextStyleFactory).FirstOrDefault(v => v != null),
                ThemeTextStyleFactory = list.Select(s => s.ThemeTextStyleFactory).FirstOrDefault(v => v != null),
                FlowDirection = list.Select(s => s.FlowDirection).FirstOrDefault(v => v.HasValue),
                LeadingMargin = list.Select(s => s.LeadingMargin).FirstOrDefault(v => v.HasValue),
                TrailingMargin = list.Select(s => s.TrailingMargin).FirstOrDefault(v => v.HasValue),
                FirstLineMargin = list.Select(s => s.FirstLineMargin).FirstOrDefault(v => v.HasValue),
                Justification = list.Select(s => s.Justification).FirstOrDefault(v => v.HasValue),
                DefaultTabStop = list.Select(s => s.DefaultTabStop).FirstOrDefault(v => v.HasValue),
                CustomTabStops = list.Select(s => s.CustomTabStops != null ? s.CustomTabStops.ToList() : null)
                    .FirstOrDefault(v => v != null),
                ListStyle = ListStyles.Stacked(list.Select(s => s.ListStyle)),
                IndentLevel = list.Select(s => s.IndentLevel).FirstOrDefault(v => v.HasValue),
                LineSpacingRule = list.Select(s => s.LineSpacingRule).FirstOrDefault(v => v.HasValue),
                LineSpacing = list.Select(s => s.LineSpacing).FirstOrDefault(v => v.HasValue),
                IndentSize = list.Select(s => s.IndentSize).FirstOrDefault(v => v.HasValue),
                SpacingBefore = list.Select(s => s.SpacingBefore).FirstOrDefault(v => v.HasValue),
                SpacingAfter = list.Select(s => s.SpacingAfter).FirstOrDefault(v => v.HasValue),
            };
        }

        /// <summary>
        /// Casts the params array so that the call reaches the IEnumerable overload.
        /// </summary>
        public static IBlockStyle Common(params IBlockStyle[] styles)
        {
            return Common((IEnumerable<IBlockStyle>) styles);
        }

        /// <summary>
        /// After nulls are removed, most properties are reduced with CommonOrDefault across all the
        /// styles. IsStyleApplied is true if any input has it. The two factory properties are not
        /// compared; each takes the first non-null factory, as Stacked does.
        /// </summary>
        public static IBlockStyle Common(IEnumerable<IBlockStyle> styles)
        {
            var list = styles.Where(s => s != null).ToList();
            return new BlockStyle()
            {
                BaseSpanStyle = SpanStyles.BaseCommon(list.Select(s => s.BaseSpanStyle)),
                TextStyle = list.Select(s => s.TextStyle).CommonOrDefault(),
                IsStyleApplied = list.Select(s => s.IsStyleApplied).Any(v => v),
                TextStyleFactory = list.Select(s => s.TextStyleFactory).FirstOrDefault(v => v != null),
                ThemeTextStyleFactory = list.Select(s => s.ThemeTextStyleFactory).FirstOrDefault(v => v != null),
                FlowDirection = list.Select(s => s.FlowDirection).CommonOrDefault(),
                LeadingMargin = list.Select(s => s.LeadingMargin).CommonOrDefault(),
                TrailingMargin = list.Select(s => s.TrailingMargin).CommonOrDefault(),
                FirstLineMargin = list.Select(s => s.FirstLineMargin).CommonOrDefault(),
                Justification = list.Select(s => s.Justification).CommonOrDefault(),
                DefaultTabStop = list.Select(s => s.DefaultTabStop).CommonOrDefault(),
                CustomTabStops = list.Select(s => s.CustomTabStops != null ? s.CustomTabStops.ToList() : null).CommonOrDefault(),
                ListStyle = ListStyles.Common(list.Select(s => s.ListStyle)),
                IndentLevel = list.Select(s => s.IndentLevel).CommonOrDefault(),
                LineSpacingRule = list.Select(s => s.LineSpacingRule).CommonOrDefault(),
                LineSpacing = list.Select(s => s.LineSpacing).CommonOrDefault(),
                IndentSize = list.Select(s => s.IndentSize).CommonOrDefault(),
                SpacingBefore = list.Select(s => s.SpacingBefore).CommonOrDefault(),
                SpacingAfter = list.Select(s => s.SpacingAfter).CommonOrDefault(),
            };
        }

        /// <summary>
        /// The source is placed first and the destination second, and the private overload depends
        /// on that order. If sourceStyle is null it is filtered out, and destinationStyle then
        /// takes the first position.
        /// </summary>
        public static IBlockStyle DeltaStacked(IBlockStyle sourceStyle, IBlockStyle destinationStyle,
            float sourceScaleFactor)
        {
            return DeltaStacked(new[] {sourceStyle, destinationStyle}, sourceScaleFactor);
        }
        
        /// <summary>
        /// Forwards to StyleBase.GetDelta with null as the second argument. DeltaStacked uses it
        /// for the properties that are not scaled: enums and the indent level.
        /// </summary>
        internal static T GetDelta<T>(IEnumerable<T> values)
        {
            return StyleBase.GetDelta(values, null);
        }

        /// <summary>
        /// Returns an AppliedBlockStyle. Length-like properties go through GetScaledDelta with
        /// sourceScaleFactor, and discrete ones go through GetDelta. TextStyle has no predicate, so
        /// it is the first style's TextStyle even when that is null.
        /// </summary>
        private static IBlockStyle DeltaStacked(IEnumerable<IBlockStyle> styles, float sourceScaleFactor)
        {
            var list = styles.Where(s => s != null).ToList();
            return new AppliedBlockStyle()
            {
                TextStyle = list.Select(s => s.TextStyle).FirstOrDefault(),
                BaseSpanStyle = SpanStyles.DeltaStacked(list.Select(s => s.BaseSpanStyle), sourceScaleFactor),
                FlowDirection = GetDelta(list.Select(s => s.FlowDirection)),
                LeadingMargin = StyleBase.GetScaledDelta(list.Select(s => s.LeadingMargin), sourceScaleFactor),
                TrailingMargin = StyleBase.GetScaledDelta(list.Select(s => s.TrailingMargin), sourceScaleFactor),
                FirstLineMargin = StyleBase.GetScaledDelta(list.Select(s => s.FirstLineMargin), sourceScaleFactor),
                Justification = GetDelta(list.Select(s => s.Justification)),
                DefaultTabStop = StyleBase.GetScaledDelta(list.Select(s => s.DefaultTabStop), sourceScaleFactor),
                CustomTabStops = StyleBase.GetScaledDelta(
                    (IEnumerable<IEnumerable<float>>) list.Select(s => s.CustomTabStops?.ToList()), sourceScaleFactor),
                ListStyle = ListStyles.DeltaStacked(list.Select(s => s.ListStyle)),
                IndentLevel = GetDelta(list.Select(s => s.IndentLevel)),
                LineSpacingRule = GetDelta(list.Select(s => s.LineSpacingRule)),
                LineSpacing = StyleBase.GetScaledDelta(list.Select(s => s.LineSpacing), sourceScaleFactor),
                IndentSize = StyleBase.GetScaledDelta(list.Select(s => s.IndentSize), sourceScaleFactor),
                SpacingBefore = StyleBase.GetScaledDelta(list.Select(s => s.SpacingBefore), sourceScaleFactor),
                SpacingAfter = StyleBase.GetScaledDelta(list.Select(s => s.SpacingAfter), sourceScaleFactor)
            };
        }

        /// <summary>
        /// A scale of exactly 1 returns the same instance untouched, so callers must not assume
        /// they receive a copy. ScaleStyle is treated as a bit mask: Span rescales the character
        /// style, Block rescales paragraph lengths, and Both does both.
        /// </summary>
        public static IBlockStyle Scaled(this IBlockStyle style, float scale, IBlockStyle themeStyle,
            ScaleStyle scaleStyle = ScaleStyle.Both)
        {
            if (scale == 1) return style;
            var scaleCharacterStyle = (scaleStyle & ScaleStyle.Span) > 0;
            var scaleParagraphStyle = (scaleStyle & ScaleStyle.Block) > 0;
            // Every later assignment overwrites a property on this new block; if neither flag bit
            // is set, the block is returned as constructed here.
            var block = new BlockStyle(style, null, scale);
            if (scaleCharacterStyle) block.BaseSpanStyle = style.BaseSpanStyle?.BaseScaled(scale);
            if (scaleParagraphStyle)
            {
                // These read ExplicitProperties rather than the resolved values, so only values
                // set on this style are scaled. An unset nullable stays null after multiplying,
                // and 36 at scale 2 becomes 72.
                block.LeadingMargin = style.ExplicitProperties.LeadingMargin * scale;
                block.TrailingMargin = style.ExplicitProperties.TrailingMargin * scale;
                block.FirstLineMargin = style.ExplicitProperties.FirstLineMargin * scale;
                // Each tab stop is multiplied separately, and when no explicit list exists the
                // result is an empty sequence instead of null.
                block.CustomTabStops =
                    style.ExplicitProperties.CustomTabStops?.Select(f => f * scale).ToList() ??
                    Enumerable.Empty<float>();
                block.DefaultTabStop = style.ExplicitProperties.DefaultTabStop * scale;
                block.IndentSize = style.ExplicitProperties.IndentSize * scale;
                block.SpacingBefore = style.ExplicitProperties.SpacingBefore * scale;
                block.SpacingAfter = style.ExplicitProperties.SpacingAfter * scale;
                // Line spacing is scaled only when the effective rule is scalable. The block's own
                // rule is checked first, then the theme's, which lets a rule inherited from
                // themeStyle decide whether LineSpacing changes.
                if ((block.LineSpacingRule ?? themeStyle?.LineSpacingRule).IsScalable())
                    block.LineSpacing = style.ExplicitProperties.LineSpacing * scale;
            }
            return block;
        }
    }
}
