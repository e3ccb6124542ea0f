using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;

namespace Zaldaren.Text
{
    /// <summary>
    /// Extension methods for <see cref="IBlockStyle" />.
    /// </summary>
    public static class BlockStyleExtensions
    {

        /// <summary>
        /// Gets the TextAlign property with inverted Left/Right alignment for RtL text.
        /// </summary>
        /// <param name="style">The <see cref="IBlockStyle" />.</param>
        /// <returns>A <see cref="TextAlign?" />.</returns>
        public static TextAlign? GetVisualJustification(this IBlockStyle style)
        {
            // Start and End are turned into physical Left or Right according to flow direction.
            // Any other alignment, and null, is returned unchanged.
            switch (style.Justification)
            {
                case TextAlign.Left:
                case TextAlign.Leading:
                    return style.FlowDirection == FlowDirection.RightToLeft ? TextAlign.Right : TextAlign.Left;
                case TextAlign.Right:
                case TextAlign.Trailing:
                    return style.FlowDirection == FlowDirection.RightToLeft ? TextAlign.Left : TextAlign.Right;
            }

            return style.Justification;
        }

        /// <summary>
        /// Resolves a <see cref="TextAlign" /> inverting Left/Right alignment for RtL text.
        /// </summary>
        /// <param name="style">The <see cref="IBlockStyle" />.</param>
        /// <param name="justification">The <see cref="TextAlign" />.</param>
        /// <returns>A <see cref="TextAlign?" />.</returns>
        public static TextAlign? FromVisualJustification(this IBlockStyle style, TextAlign? justification)
        {
            // The reverse of the visual mapping applies only for RightToLeft. Otherwise the value
            // passes through, and Start and End are returned unconverted.
            if (style.FlowDirection == FlowDirection.RightToLeft)
            {
                switch (justification)
                {
                    case TextAlign.Left:
                    case TextAlign.Leading:
                        return TextAlign.Right;
                    case TextAlign.Right:
                    case TextAlign.Trailing:
                        return TextAlign.Left;
                }
            }

            return justification;
        }

        /// <summary>
        /// Checks if the style applies different properties to another style.
        /// </summary>
        /// <param name="style">The <see cref="IBlockStyle" />.</param>
        /// <param name="other">The other <see cref="IBlockStyle" />.</param>
        /// <returns><c>true</c> if the styles differ; otherwise, <c>false</c>.</returns>
        public static bool Alters(this IBlockStyle style, IBlockStyle other)
        {
            // Short-circuits on the first property that alters. TextStyle and ItemNumber are not
            // checked.
            return style.BaseSpanStyle.Alters(other.BaseSpanStyle) ||
                   style.FlowDirection.PropertyAlters(other.FlowDirection) ||
                   style.LeadingMargin.PropertyAlters(other.LeadingMargin) ||
                   style.TrailingMargin.PropertyAlters(other.TrailingMargin) ||
                   style.FirstLineMargin.PropertyAlters(other.FirstLineMargin) ||
                   style.Justification.PropertyAlters(other.Justification) ||
                   style.DefaultTabStop.PropertyAlters(other.DefaultTabStop) || 
                   style.CustomTabStops.PropertyAlters(other.CustomTabStops) ||
                   style.ListStyle.PropertyAlters(other.ListStyle) || style.IndentLevel.PropertyAlters(other.IndentLevel) ||
                   style.LineSpacingRule.PropertyAlters(other.LineSpacingRule) ||
                   style.LineSpacing.PropertyAlters(other.LineSpacing) || style.IndentSize.PropertyAlters(other.IndentSize) ||
                   style.SpacingBefore.PropertyAlters(other.SpacingBefore) ||
                   style.SpacingAfter.PropertyAlters(other.SpacingAfter);
        }

        /// <summary>
        /// Checks if the style applies different properties to a collection of other styles.
        /// </summary>
        /// <param name="style">The <see cref="IBlockStyle" />.</param>
        /// <param name="others">The other <see cref="IBlockStyle" />'s.</param>
        /// <returns><c>true</c> if the styles differ; otherwise, <c>false</c>.</returns>
        public static bool Alters(this IBlockStyle style, IEnumerable<IBlockStyle> others)
        {
            // True if any style in the collection is altered; an empty collection gives false.
            return others.Any(style.Alters);
        }

        /// <summary>
        /// Gets the line height for the style given the single height.
        /// </summary>
        /// <param name="style">The <see cref="IBlockStyle" />.</param>
        /// <param name="dpiY">The DPI.</param>
        /// <param name="singleHeight">The line height.</param>
        /// <returns>The line height.</returns>
        public static float GetLineHeight(this IBlockStyle style, float dpiY, float singleHeight)
        {
            // A null rule means single spacing.
            var lineSpacingRule = style.LineSpacingRule;
            if (lineSpacingRule != null)
            {
                switch (lineSpacingRule)
                {
                    case LineSpacingRule.Single:
                        return singleHeight;
                    case LineSpacingRule.SinglePt5:
                        return singleHeight * 1.5F;
                    case LineSpacingRule.Double:
                        return singleHeight * 2;
                    case LineSpacingRule.AtLeast:
                        // The spacing acts as a minimum. For example, single 14 with spacing 12
                        // gives 14.
                        return Math.Max(singleHeight, style.LineSpacing ?? 0);
                    case LineSpacingRule.Exactly:
                        // The precedence is (dpiY / 72 * LineSpacing) ?? 0, so a null spacing
                        // gives 0. For example, 96 dpi with spacing 12 gives round(16) = 16.
                        return (float)Math.Round(dpiY / 72 * style.LineSpacing ?? 0);
                    case LineSpacingRule.Multiple:
                        // The spacing is in twentieths. For example, a spacing of 30 multiplies
                        // single by 1.5.
                        return singleHeight * ((style.LineSpacing ?? 0) / 20);
                    case LineSpacingRule.Percent:
                        // The spacing is used directly as a factor, so 1.2 gives 1.2 times single
                        // height.
                        return singleHeight * (style.LineSpacing ?? 0);
                    default:
                        // Reached only for a rule value outside the listed cases.
                        throw new ArgumentOutOfRangeException(nameof(style));
                }
            }

            return singleHeight;
        }

        /// <summary>
        /// Converts an Word indent size to Pixels
        /// </summary>
        /// <param name="indent">The indent size.</param>
        public static int IndentToPixels(float indent)
        {
            // The indent is multiplied by 10 to get twips before it is converted and rounded to
            // whole pixels.
            return (int)Math.Round(Twips.ToPixelX((indent * 10)));
        }

        /// <summary>
        /// Gets a value indicating whether this instance has a list style.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance has a list style; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsList(this IBlockStyle blockStyle)
        {
            // A null list style counts as no list.
            return (blockStyle.ListStyle?.ListType ?? ListType.None) != ListType.None;
        }

        /// <summary>
        /// Gets a value indicating whether this instance contains a numbered list style.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance contains a numbered list style; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsNumberedList(this IBlockStyle blockStyle)
        {
            var type = blockStyle.ListStyle?.ListType ?? ListType.None;
            // Any list type other than None or Bulleted counts as numbered.
            return type != ListType.None && type != ListType.Bullet;
        }
    }
}
