/*
 * Builds an immutable paragraph style from DrawingML paragraph properties, keeping each attribute
 * nullable so that an absent value can be filled from an outer style. Inherited merges two styles
 * attribute by attribute, with the child's value first, and PowerPointDefault supplies the base of
 * that chain. The public constructor converts alignment, line spacing, space before and after,
 * level and margins into the model's units. The private constructor is used only by the two
 * factory methods, to assemble a default or merged style.
 */
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.OpenXml;
using System;
using System.Linq;
using DAUXt = DocumentFormat.OpenXml.Drawing;

namespace ElbeLia.Import.PowerPoint.Text
{
    internal class ParagraphStyle
    {
        /// <summary>
        /// Gives left alignment, left-to-right text, zero space before and after, level 1, and no
        /// list level or margins. Multiple 20 is what a 100% spacing (factor 1) produces in
        /// LineSpacingImportFromPercentAndPoints.
        /// </summary>
        public static ParagraphStyle PowerPointDefault()
        {
            return new ParagraphStyle(false, Zaldaren.Enums.TextAlign.Left, new LineSpacingImport(LineSpacingRule.Multiple, 20), 0f, 0f, 1, null, 0, null, 0, BulletImport.PowerPointDefault());
        }

        /// <summary>
        /// If either side is null the other is returned as is, so two nulls give null. Otherwise
        /// each nullable attribute takes the child's value when set and the parent's otherwise.
        /// IndentLevel is not nullable and always comes from the child, and bullets are merged by
        /// BulletImport.Inherited.
        /// </summary>
        public static ParagraphStyle Inherited(ParagraphStyle parent, ParagraphStyle child)
        {
            if (parent == null)
            {
                return child;
            }
            if (child == null)
            {
                return parent;
            }
            return new ParagraphStyle(child.RightToLeft ?? parent.RightToLeft, child.TextAlign ?? parent.TextAlign, child.LineSpacingImport ?? parent.LineSpacingImport, child.SpaceBefore ?? parent.SpaceBefore, child.SpaceAfter ?? parent.SpaceAfter, child.IndentLevel, child.RawListLevel ?? parent.RawListLevel, child.RelativeFirstLineIndent ?? parent.RelativeFirstLineIndent, child.LeftMargin ?? parent.LeftMargin, child.RightMargin ?? parent.RightMargin, BulletImport.Inherited(parent.BulletImport, child.BulletImport));
        }

        public bool? RightToLeft { get; }

        public TextAlign? TextAlign { get; }

        /// <summary>
        /// An unset TextAlign falls into the default branch, so a style with no alignment reports
        /// Left.
        /// </summary>
        public HorizontalAlign HorizontalAlign
        {
            get
            {
                switch (TextAlign)
                {
                    case Zaldaren.Enums.TextAlign.Center:
                        return HorizontalAlign.Center;
                    case Zaldaren.Enums.TextAlign.Right:
                        return HorizontalAlign.Right;
                    case Zaldaren.Enums.TextAlign.Justify:
                        return HorizontalAlign.Justify;
                    default:
                        return HorizontalAlign.Left;
                }
            }
        }

        public LineSpacingImport LineSpacingImport { get; }

        public float? SpaceBefore { get; }

        public float? SpaceAfter { get; }

        /// <summary>
        /// One-based: the DrawingML level attribute plus one, or 1 when that attribute is absent.
        /// </summary>
        public int IndentLevel { get; }

        /// <summary>
        /// Set only when built from a paragraph's own DAUXt.ParagraphProperties, never from
        /// list-style level properties; it is null otherwise.
        /// </summary>
        public int? RawListLevel { get; }

        public int? RelativeFirstLineIndent { get; }

        public int? LeftMargin { get; }

        public int? RightMargin { get; }

        public BulletImport BulletImport { get; }

        private ParagraphStyle(bool? rightToLeft, TextAlign? textAlign, LineSpacingImport lineSpacingImport, float? spaceBefore, float? spaceAfter, int indentLevel, int? listLevel, int? relativeFirstLineIndent, int? leftMargin, int? rightMargin, BulletImport bulletImport)
        {
            RightToLeft = rightToLeft;
            TextAlign = textAlign;
            LineSpacingImport = lineSpacingImport;
            SpaceBefore = spaceBefore;
            SpaceAfter = spaceAfter;
            IndentLevel = indentLevel;
            RawListLevel = listLevel;
            RelativeFirstLineIndent = relativeFirstLineIndent;
            LeftMargin = leftMargin;
            RightMargin = rightMargin;
            BulletImport = bulletImport;
        }

        /// <summary>
        /// A null argument is accepted and yields a style with every nullable value null,
        /// IndentLevel 1 and no BulletImport.
        /// </summary>
        public ParagraphStyle(DAUXt.TextParagraphPropertiesType paragraphProps)
        {
            DAUXt.TextAlignmentTypeValues? textAlign = paragraphProps?.Alignment.Nullable();
            TextAlign = TextAlignFromTextAlignmentType(textAlign);

            if (paragraphProps != null)
            {
                BulletImport = new BulletImport(paragraphProps);
            }

            bool? rightToLeft = paragraphProps?.RightToLeft.Nullable();
            RightToLeft = rightToLeft;
            // When both a percent child and a points child exist, percent wins; see
            // LineSpacingImportFromPercentAndPoints.
            DAUXt.LineSpacing lineSpacing = paragraphProps?.GetFirstChild<DAUXt.LineSpacing>();
            DAUXt.SpacingPercent spacingPercent = lineSpacing?.GetFirstChild<DAUXt.SpacingPercent>();
            DAUXt.SpacingPoints spacingPoints = lineSpacing?.GetFirstChild<DAUXt.SpacingPoints>();
            LineSpacingImport = LineSpacingImportFromPercentAndPoints(spacingPercent, spacingPoints);
            SpaceBefore = SpaceFromTextSpacingType(paragraphProps?.GetFirstChild<DAUXt.SpaceBefore>());
            SpaceAfter = SpaceFromTextSpacingType(paragraphProps?.GetFirstChild<DAUXt.SpaceAfter>());
            int? paragraphPropIndentLevel = paragraphProps?.Level.Nullable();
            if (paragraphPropIndentLevel == null)
            {
                IndentLevel = 1;
                // Without a level attribute, a paragraph counts as list level 1 only if it carries
                // a character bullet or auto-numbering; otherwise RawListLevel stays null.
                if (paragraphProps is DAUXt.ParagraphProperties)
                {
                    RawListLevel = (IsListItem(paragraphProps) ? new int?(1) : (int?)null);
                }
            }
            else
            {
                IndentLevel = paragraphPropIndentLevel.Value + 1;
                if (paragraphProps is DAUXt.ParagraphProperties)
                {
                    RawListLevel = paragraphPropIndentLevel.Value + 1;
                }
            }
            // EMU margins are converted to points, then doubled and rounded, so if PointsFromEmus
            // gives 36 the stored value is 72. A missing attribute stays null through the lifted
            // arithmetic.
            float? leftMargin = paragraphProps?.LeftMargin.PointsFromEmus() * 2;
            LeftMargin = (leftMargin.HasValue ? new int?((int)Math.Round(leftMargin.Value)) : null);
            float? rightMargin = paragraphProps?.RightMargin.PointsFromEmus() * 2;
            RightMargin = (rightMargin.HasValue ? new int?((int)Math.Round(rightMargin.Value)) : null);
            // The first-line indent is doubled in the same way. Math.Round uses its default
            // rounding, so 10.5 becomes 10.
            float? relativeFirstLineIndent = paragraphProps?.Indent.PointsFromEmus() * 2;
            RelativeFirstLineIndent = (relativeFirstLineIndent.HasValue ? new int?((int)Math.Round(relativeFirstLineIndent.Value)) : null);
        }

        /// <summary>
        /// Only direct child elements are checked for a bullet character or auto-numbering.
        /// </summary>
        private static bool IsListItem(DAUXt.TextParagraphPropertiesType paragraphProps)
        {
            if (paragraphProps == null)
            {
                return false;
            }
            return paragraphProps.Elements<DAUXt.CharacterBullet>().Any<DAUXt.CharacterBullet>() || paragraphProps.Elements<DAUXt.AutoNumberedBullet>().Any();
        }

        /// <summary>
        /// JustifiedLow and ThaiDistributed fall back to Left, and Distributed maps to Justify. A
        /// null or any other value returns null, so alignment can still be inherited.
        /// </summary>
        private static TextAlign? TextAlignFromTextAlignmentType(DAUXt.TextAlignmentTypeValues? value)
        {
            if (value != null)
            {
                switch (value.GetValueOrDefault())
                {
                    case DAUXt.TextAlignmentTypeValues.Left:
                        return Zaldaren.Enums.TextAlign.Left;
                    case DAUXt.TextAlignmentTypeValues.Center:
                        return Zaldaren.Enums.TextAlign.Center;
                    case DAUXt.TextAlignmentTypeValues.Right:
                        return Zaldaren.Enums.TextAlign.Right;
                    case DAUXt.TextAlignmentTypeValues.Justified:
                        return Zaldaren.Enums.TextAlign.Justify;
                    case DAUXt.TextAlignmentTypeValues.JustifiedLow:
                        return Zaldaren.Enums.TextAlign.Left;
                    case DAUXt.TextAlignmentTypeValues.Distributed:
                        return Zaldaren.Enums.TextAlign.Justify;
                    case DAUXt.TextAlignmentTypeValues.ThaiDistributed:
                        return Zaldaren.Enums.TextAlign.Left;
                    default:
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// The percentage factor is scaled by 20, so 150% (factor 1.5) becomes Multiple 30. A
        /// points value is kept as Exactly, e.g. 1800 hundredths become 18. A null conversion
        /// result falls back to factor 1 or to 18 points, and with no spacing element the result is
        /// null.
        /// </summary>
        private static LineSpacingImport LineSpacingImportFromPercentAndPoints(DAUXt.SpacingPercent spacingPercent, DAUXt.SpacingPoints spacingPoints)
        {
            if (spacingPercent != null)
            {
                float percentage = spacingPercent.Val.FloatFromPowerPointPercentage().GetValueOrDefault(1f);
                return new LineSpacingImport(LineSpacingRule.Multiple, percentage * 20f);
            }
            if (spacingPoints != null)
            {
                float points = spacingPoints.Val.PointsFromHundredths().GetValueOrDefault(18f);
                return new LineSpacingImport(LineSpacingRule.Exactly, points);
            }
            return null;
        }

        /// <summary>
        /// Points take precedence. A percentage is turned into points against a fixed 18-point font
        /// size, so 50% gives 9. With neither child, or no element at all, the result is null.
        /// </summary>
        private static float? SpaceFromTextSpacingType(DAUXt.TextSpacingType textSpacing)
        {
            if (textSpacing == null)
            {
                return null;
            }
            DAUXt.SpacingPoints spacingPoints = textSpacing.SpacingPoints;
            float? points = spacingPoints?.Val.PointsFromHundredths();
            if (points == null)
            {
                DAUXt.SpacingPercent spacingPercent = textSpacing.SpacingPercent;
                float? percentage = spacingPercent?.Val.FloatFromPowerPointPercentage();
                float defaultFontSize = 18f;
                if (percentage != null)
                {
                    return (float?)(percentage.GetValueOrDefault() * defaultFontSize);
                }
                return null;
            }
            return points;
        }
    }
}
