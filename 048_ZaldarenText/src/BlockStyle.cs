/*
 * Holds paragraph formatting in which each property is either set explicitly or falls back to the
 * block style of a text style resolved from TextStyle through the text style factories. Explicit
 * values live in nullable backing fields, and a null field sends the getter to BaseTextStyle.
 * Inherited lengths are multiplied by textStyleScale, which is fixed at construction, while enums
 * and counts are not scaled and ListStyle is never inherited. Setting TextStyle or either factory
 * also writes into BaseSpanStyle, so BaseSpanStyle must be assigned before them. ResolveStyle
 * chooses between the theme factory, the given factory and the global provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;
using System.Diagnostics.CodeAnalysis;

namespace Zaldaren.Text
{

    /// <summary>
    /// Represents a paragraph style.
    /// </summary>
    [Serializable]
    public class BlockStyle : BlockStyleBase
    {
        /// <summary>
        /// Applies only to inherited lengths; explicit values are returned as set. For example, an
        /// inherited LeadingMargin of 10 with a scale of 0.5 reads as 5.
        /// </summary>
        private readonly float textStyleScale = 1.0f;

        public BlockStyle()
        {
            // Starts with the empty base span style so that the TextStyle and factory setters have
            // an object to write through to.
            BaseSpanStyle = SpanStyles.BaseNone;
        }

        /// <summary>
        /// Copies the effective values of other, and when other is a BlockStyle those include its
        /// inherited values. Each setter stores only a value that differs from what this instance
        /// would inherit, so values that match the new text style stay inherited rather than
        /// becoming explicit.
        /// </summary>
        public BlockStyle(IBlockStyle other, ITextStyleRef? textStyleRef = null, float textStyleScale = 1.0f)
        {
            // Assigned before any property so that the setter comparisons below see inherited
            // values that are already scaled.
            this.textStyleScale = textStyleScale;
            // Must come before TextStyle and the factories, because their setters write into
            // BaseSpanStyle; a new object is built, so the two styles do not share one instance.
            BaseSpanStyle = new BaseSpanStyle(other.BaseSpanStyle, 1.0f);
            // An explicit textStyleRef overrides the style of other; assigning anything other than
            // the normal style marks IsStyleApplied.
            TextStyle = textStyleRef ?? other.TextStyle;
            // The factories are set before the remaining properties, so those comparisons resolve
            // inherited values with the factories of other.
            TextStyleFactory = other.TextStyleFactory;
            ThemeTextStyleFactory = other.ThemeTextStyleFactory;
            FlowDirection = other.FlowDirection;
            LeadingMargin = other.LeadingMargin;
            TrailingMargin = other.TrailingMargin;
            FirstLineMargin = other.FirstLineMargin;
            Justification = other.Justification;
            DefaultTabStop = other.DefaultTabStop;
            // Copied into a new list so that later changes to the sequence of other are not seen
            // here.
            CustomTabStops = other.CustomTabStops?.ToList();
            ListStyle = other.ListStyle;
            IndentLevel = other.IndentLevel;
            LineSpacingRule = other.LineSpacingRule;
            LineSpacing = other.LineSpacing;
            SpacingBefore = other.SpacingBefore;
            SpacingAfter = other.SpacingAfter;
        }

        /// <summary>
        /// Resolved again on every read, so a change of TextStyle or a factory takes effect at
        /// once; when nothing resolves, every inherited getter yields null.
        /// </summary>
        protected virtual ITextStyleBlockStyle? BaseTextStyle => ResolveStyle(TextStyle, TextStyleFactory, ThemeTextStyleFactory)?.BlockStyle;

        /// <inheritdoc />
        [AllowNull]
        public override ISpanStyle BaseSpanStyle { get; set; }

        /// <inheritdoc />
        public override FlowDirection? FlowDirection
        {
            get => flowDirection ?? BaseTextStyle?.FlowDirection;
            set
            {
                // Stores only a value that differs from the current effective value, inherited
                // ones included. Assigning the inherited value leaves the field null, so the
                // property keeps following the text style and stays out of ExplicitProperties,
                // while assigning null clears an explicit value. The other setters follow the same
                // rule.
                if (value != FlowDirection)
                {
                    flowDirection = value;
                }
            }
        }

        /// <inheritdoc />
        public override float? LeadingMargin
        {
            // Lifted arithmetic means a missing base style or base value gives null; for example,
            // an inherited 12 with a scale of 2 gives 24.
            get => leadingMargin ?? BaseTextStyle?.LeadingMargin * textStyleScale;
            set
            {
                if (value != LeadingMargin)
                {
                    leadingMargin = value;
                }
            }
        }

        /// <inheritdoc />
        public override float? TrailingMargin
        {
            get => trailingMargin ?? BaseTextStyle?.TrailingMargin * textStyleScale;
            set
            {
                if (value != TrailingMargin)
                {
                    trailingMargin = value;
                }
            }
        }

        /// <inheritdoc />
        public override float? FirstLineMargin
        {
            get => firstLineMargin ?? BaseTextStyle?.FirstLineMargin * textStyleScale;
            set
            {
                if (value != FirstLineMargin)
                {
                    firstLineMargin = value;
                }
            }
        }

        /// <inheritdoc />
        public override TextAlign? Justification
        {
            get => justification ?? BaseTextStyle?.Justification;
            set
            {
                if (value != Justification)
                {
                    justification = value;
                }
            }
        }

        /// <inheritdoc />
        public override float? DefaultTabStop
        {
            get => defaultTabStop ?? BaseTextStyle?.DefaultTabStop * textStyleScale;
            set
            {
                if (value != DefaultTabStop)
                {
                    defaultTabStop = value;
                }
            }
        }

        /// <inheritdoc />
        public override IEnumerable<float>? CustomTabStops
        {
            // Inherited stops are scaled only when the scale is not 1.0. In that case a new list
            // is built on each read, and a missing base gives an empty sequence instead of null;
            // for example, 72 and 144 with a scale of 0.5 read as 36 and 72. At 1.0 the base
            // sequence, or null, is returned unchanged.
            get => customTabStops ?? (textStyleScale != 1.0f ? BaseTextStyle?.CustomTabStops?.Select(stop => stop * textStyleScale).ToList() ?? Enumerable.Empty<float>() : BaseTextStyle?.CustomTabStops);
            set
            {
                // The comparison is by reference, so a sequence with equal contents is still
                // stored as explicit.
                if (value != CustomTabStops)
                {
                    customTabStops = value;
                }
            }
        }

        /// <inheritdoc />
        public override IListStyle? ListStyle
        {
            // Nothing is inherited here; only an explicitly set list style is returned.
            get => listStyle;
            set
            {
                if (value != ListStyle)
                {
                    listStyle = value;
                }
            }
        }

        /// <inheritdoc />
        public override int? ItemNumber
        {
            get => itemNumber ?? BaseTextStyle?.ItemNumber;
            set
            {
                if (value != ItemNumber)
                {
                    itemNumber = value;
                }
            }
        }

        /// <inheritdoc />
        public override int? IndentLevel
        {
            get => indentLevel ?? BaseTextStyle?.IndentLevel;
            set
            {
                if (value != IndentLevel)
                {
                    indentLevel = value;
                }
            }
        }

        /// <inheritdoc />
        public override LineSpacingRule? LineSpacingRule
        {
            get => lineSpacingRule ?? BaseTextStyle?.LineSpacingRule;
            set
            {
                if (value != LineSpacingRule)
                {
                    lineSpacingRule = value;
                }
            }
        }

        /// <inheritdoc />
        public override float? LineSpacing
        {
            // Scaled only when the inherited rule, not this style's own rule, reports IsScalable.
            // For example, an inherited 240 under a scalable rule with a scale of 0.5 gives 120;
            // under any other rule it stays 240.
            get => lineSpacing ?? (BaseTextStyle?.LineSpacing * (BaseTextStyle?.LineSpacingRule.IsScalable() == true ? textStyleScale : 1.0f));
            set
            {
                if (value != LineSpacing)
                {
                    lineSpacing = value;
                }
            }
        }

        /// <inheritdoc />
        public override float? IndentSize
        {
            get => indentSize ?? BaseTextStyle?.IndentSize * textStyleScale;
            set
            {
                if (value != IndentSize)
                {
                    indentSize = value;
                }
            }
        }

        /// <inheritdoc />
        public override float? SpacingBefore
        {
            get => spacingBefore ?? BaseTextStyle?.SpacingBefore * textStyleScale;
            set
            {
                if (value != SpacingBefore)
                {
                    spacingBefore = value;
                }
            }
        }

        /// <inheritdoc />
        public override float? SpacingAfter
        {
            get => spacingAfter ?? BaseTextStyle?.SpacingAfter * textStyleScale;
            set
            {
                if (value != SpacingAfter)
                {
                    spacingAfter = value;
                }
            }
        }

        /// <inheritdoc />
        public override ITextStyleRef TextStyle
        {
            // An unset style reads as the normal style reference.
            get => style ?? Zaldaren.Text.BaseSpanStyle.NormalStyleRef;
            [param: AllowNull]
            set
            {
                // Any style other than the normal one sets the flag, and nothing here clears it.
                if (!Zaldaren.Text.BaseSpanStyle.NormalStyleRef.Equals(value))
                {
                    isStyleApplied = true;
                }
                // Keeps the span style on the same style reference as the paragraph.
                BaseSpanStyle.TextStyle = style = value;
            }
        }

        /// <inheritdoc />
        public override bool IsStyleApplied
        {
            get => isStyleApplied;
            // The OR makes the flag sticky, so assigning false never resets it.
            set => isStyleApplied |= value;
        }

        /// <inheritdoc />
        [AllowNull]
        public override ITextStyleFactory TextStyleFactory
        {
            get => textStyleFactory;
            // Also written into BaseSpanStyle so that span-level resolution uses the same factory.
            set => BaseSpanStyle.TextStyleFactory = textStyleFactory = value;
        }

        /// <summary>
        /// Not serialized, so it is null after deserialization until set again; ResolveStyle then
        /// falls back to TextStyleFactoryProvider.
        /// </summary>
        [NonSerialized] private ITextStyleFactory? textStyleFactory;

        /// <inheritdoc />
        [AllowNull]
        public override IThemeTextStyleFactory ThemeTextStyleFactory
        {
            get => themeTextStyleFactory;
            set => BaseSpanStyle.ThemeTextStyleFactory = themeTextStyleFactory = value;
        }

        /// <summary>
        /// Also not serialized; while it is null, ResolveStyle never takes the theme branch.
        /// </summary>
        [NonSerialized] private IThemeTextStyleFactory? themeTextStyleFactory;
        /// <summary>
        /// Gets a <see cref="IBlockStyle" /> containing explicit properties only.
        /// </summary>
        public override IBlockStyle ExplicitProperties => new Xml.BlockStyle
        {
            BaseSpanStyle = BaseSpanStyle.ExplicitProperties,
            TextStyle = TextStyle,
            FlowDirection = flowDirection,
            LeadingMargin = leadingMargin,
            TrailingMargin = trailingMargin,
            FirstLineMargin = firstLineMargin,
            Justification = justification,
            DefaultTabStop = defaultTabStop,
            CustomTabStops = customTabStops != null && customTabStops.Any() ? customTabStops.ToList() : null,
            ListStyle = ListStyle?.ExplicitProperties,
            IndentLevel = indentLevel,
            LineSpacingRule = lineSpacingRule,
            LineSpacing = lineSpacing,
            SpacingBefore = spacingBefore,
            SpacingAfter = spacingAfter
        };

        /// <summary>
        /// Backing fields hold only explicit values, and null means inherit from the resolved text
        /// style. ExplicitProperties reads these fields directly, so it bypasses inheritance and
        /// scaling.
        /// </summary>
        private FlowDirection? flowDirection;
        private float? leadingMargin;
        private float? trailingMargin;
        private float? firstLineMargin;
        private TextAlign? justification;
        private float? defaultTabStop;
        private IEnumerable<float>? customTabStops;
        private IListStyle? listStyle;
        private int? itemNumber;
        private int? indentLevel;
        private LineSpacingRule? lineSpacingRule;
        private float? lineSpacing;
        private float? indentSize;
        private float? spacingBefore;
        private float? spacingAfter;

        // Backing fields for the inheritable properties
        private ITextStyleRef? style;
        private bool isStyleApplied;

        /// <summary>
        /// Takes the theme path only when the reference and the theme factory both exist and the
        /// reference equals the theme factory's own TextStyle; the given factory, or the provider
        /// instance, is then passed along. Otherwise the given factory is asked first, and if it is
        /// missing or returns null, the static provider resolves the reference.
        /// </summary>
        internal static ITextStyle? ResolveStyle(ITextStyleRef? styleRef,
            ITextStyleFactory? textStyleFactory,
            IThemeTextStyleFactory? themeTextStyleFactory)
        {
            // Theme styles resolve based on the Placeholder Styles!
            return styleRef != null && themeTextStyleFactory != null && styleRef.Equals(themeTextStyleFactory?.TextStyle) 
                ? themeTextStyleFactory.GetThemeTextStyle(textStyleFactory ?? TextStyleFactoryProvider.Instance) 
                : textStyleFactory?.GetTextStyle(styleRef) ?? TextStyleFactoryProvider.GetTextStyle(styleRef);
        }
    }
}
