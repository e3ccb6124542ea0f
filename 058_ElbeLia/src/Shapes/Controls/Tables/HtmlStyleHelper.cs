/*
 * Reads one inline CSS declaration string and turns the properties a table cell or text run cares
 * about into nullable values: font, colour, alignment, decoration, case and a style for each of
 * the four border sides. All the work happens in the constructor, which parses the string with
 * AngleSharp, walks each declared property and writes it into the matching getter-only property. A
 * null value means the style string did not set that aspect, so callers can apply only what was
 * given. Border sides are created only when a colour, style or width longhand for that side
 * appears, and the matching HasBorder flag is raised at the same time.
 */
using Enums = Zaldaren.Enums;
using System;
using System.Drawing;
using AngleSharp.Css;
using AngleSharp.Css.Dom;
using AngleSharp.Css.Parser;
using AngleSharp.Css.Values;
using AngleSharp.Dom;
using Zaldaren.Design;
using Zaldaren.Enums;
using ElbeLia.Shapes.Controls.Tables.Model;
using Zaldaren.ThreeSixty;
using FontWeight = AngleSharp.Css.Dom.FontWeight;
using TextAlign = AngleSharp.Css.Dom.TextAlign;
using LineStyle = AngleSharp.Css.Dom.LineStyle;

namespace ElbeLia.Shapes.Controls.Tables
{
    internal sealed class HtmlStyleHelper
    {
        /// <summary>
        /// CSS property names compared with each parsed property's Name in the constructor's
        /// switch; the border longhands are matched with inline literals instead.
        /// </summary>
        private const string TagBackground = "background";
        private const string TagBackgroundColor = "background-color";
        private const string TagColor = "color";
        private const string TagFontFamily = "font-family";
        private const string TagFontSize = "font-size";
        private const string TagFontStyle = "font-style";
        private const string TagFontWeight = "font-weight";
        private const string TagTextAlign = "text-align";
        private const string TagTextDecorationLine = "text-decoration-line";
        private const string TagTextDecorationStyle = "text-decoration-style";
        private const string TagTextShadow = "text-shadow";
        private const string TagTextTransform = "text-transform";
        private const string TagVerticalAlign = "vertical-align";
        private const string ValueItalic = "italic";

        /// <summary>
        /// Holds whatever text-decoration-style gave, even when no underline was requested;
        /// UnderlineStyle combines it with IsUnderlined when read, so the order of the two
        /// declarations does not matter.
        /// </summary>
        private readonly TextUnderlineStyle? underlineStyle;

        /// <summary>
        /// Getter-only auto-properties can only be assigned in the constructor; each stays null (or
        /// false, or unset) unless its CSS property was parsed with a recognised value.
        /// </summary>
        public Enums.TextAlign? Alignment { get; }
        public bool? Bold { get; }
        public TableBorderStyle BorderBottom { get; }
        public TableBorderStyle BorderLeft { get; }
        public TableBorderStyle BorderRight { get; }
        public TableBorderStyle BorderTop { get; }
        public Color? Color { get; }
        public Color? FillColor { get; }
        public bool HasBorderBottom { get; }
        public bool HasBorderLeft { get; }
        public bool HasBorderRight { get; }
        public bool HasBorderTop { get; }
        public bool? Italic { get; }
        public string Name { get; }
        public bool? Shadow { get; }
        public float? Size { get; }
        public bool? StrikeThrough { get; }
        public bool? Subscript { get; }
        public bool? Superscript { get; }
        public TextCase? TextCase { get; }
        /// <summary>
        /// Returns null unless text-decoration-line was underline, and falls back to Single when no
        /// style was given. For example, "text-decoration-line: underline" alone gives Single,
        /// while "text-decoration-style: wavy" alone gives null.
        /// </summary>
        public TextUnderlineStyle? UnderlineStyle
        {
            get
            {
                if (IsUnderlined == false)
                {
                    return null;
                }

                return underlineStyle ?? TextUnderlineStyle.Single;
            }
        }

        /// <summary>
        /// Raised only by the Underline case of text-decoration-line; it is private because callers
        /// read the outcome through UnderlineStyle.
        /// </summary>
        private bool IsUnderlined { get; }
        public VerticalAlign? VerticalAlign { get; }

        /// <summary>
        /// Copies the alpha, red, green and blue channels of the parsed CSS colour into a
        /// System.Drawing colour, keeping any transparency.
        /// </summary>
        private static Color AsDrawingColor(CssColorValue color)
        {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// When a property appears more than once, the declaration that is visited later overwrites
        /// the earlier value, because every case simply assigns.
        /// </summary>
        public HtmlStyleHelper(string style)
        {
            // A tolerant parser, so unknown or malformed declarations do not stop the properties
            // that can be read from being picked up.
            CssParser parser = new CssParser(new CssParserOptions()
            {
                IsIncludingUnknownDeclarations = true,
                IsIncludingUnknownRules = true,
                IsToleratingInvalidSelectors = true
            });
            ICssStyleDeclaration declaration = parser.ParseDeclaration(style);
            // A single default render device serves every AsPx call below, so relative units are
            // resolved against its defaults rather than against a real page.
            var device = new AngleSharp.Css.DefaultRenderDevice();
            foreach (var property in declaration)
            {
                // Inherited values are skipped so that only what the style string itself declares
                // is turned into a setting.
                if (property.IsInherited)
                {
                    continue;
                }

                // Names not listed here fall through and are ignored, and so are values whose
                // parsed type does not match what a case checks for.
                switch (property.Name)
                {
                    // Both background and background-color fill the cell, but only when the parsed
                    // value is a plain colour; anything else leaves FillColor null.
                    case TagBackground:
                    case TagBackgroundColor:
                        if (property.RawValue is CssColorValue fillColor)
                        {
                            FillColor = AsDrawingColor(fillColor);
                        }

                        break;

                    // Colour, style and width longhands for the same side share one
                    // TableBorderStyle, so each case creates it on first use and then sets only
                    // its own field on it.
                    case "border-top-color":
                        if (property.RawValue is CssColorValue borderTop)
                        {
                            if (BorderTop == null)
                            {
                                BorderTop = new TableBorderStyle();
                            }

                            HasBorderTop = true;
                            // The parsed colour is first converted to a drawing colour and then
                            // wrapped as a theme colour for the border.
                            BorderTop.ThemeColor = ThemeColor.FromColor(AsDrawingColor(borderTop), 100000);
                        }

                        break;

                    case "border-bottom-color":
                        if (property.RawValue is CssColorValue borderBottom)
                        {
                            if (BorderBottom == null)
                            {
                                BorderBottom = new TableBorderStyle();
                            }

                            HasBorderBottom = true;
                            BorderBottom.ThemeColor = ThemeColor.FromColor(AsDrawingColor(borderBottom), 100000);
                        }

                        break;

                    case "border-left-color":
                        if (property.RawValue is CssColorValue borderLeft)
                        {
                            if (BorderLeft == null)
                            {
                                BorderLeft = new TableBorderStyle();
                            }

                            HasBorderLeft = true;
                            BorderLeft.ThemeColor = ThemeColor.FromColor(AsDrawingColor(borderLeft), 100000);
                        }

                        break;

                    case "border-right-color":
                        if (property.RawValue is CssColorValue borderRight)
                        {
                            if (BorderRight == null)
                            {
                                BorderRight = new TableBorderStyle();
                            }

                            HasBorderRight = true;
                            BorderRight.ThemeColor = ThemeColor.FromColor(AsDrawingColor(borderRight), 100000);
                        }

                        break;

                    // Border styles go through GetDashType, so none and hidden become
                    // DashType.None while the side is still marked as having a border.
                    case "border-top-style":
                        if (property.RawValue is CssConstantValue<LineStyle> borderTopStyle)
                        {
                            if (BorderTop == null)
                            {
                                BorderTop = new TableBorderStyle();
                            }

                            HasBorderTop = true;
                            BorderTop.DashType = GetDashType(borderTopStyle.Value);
                        }

                        break;

                    case "border-bottom-style":
                        if (property.RawValue is CssConstantValue<LineStyle> borderBottomStyle)
                        {
                            if (BorderBottom == null)
                            {
                                BorderBottom = new TableBorderStyle();
                            }

                            HasBorderBottom = true;
                            BorderBottom.DashType = GetDashType(borderBottomStyle.Value);
                        }

                        break;

                    case "border-left-style":
                        if (property.RawValue is CssConstantValue<LineStyle> borderLeftStyle)
                        {
                            if (BorderLeft == null)
                            {
                                BorderLeft = new TableBorderStyle();
                            }

                            HasBorderLeft = true;
                            BorderLeft.DashType = GetDashType(borderLeftStyle.Value);
                        }

                        break;

                    case "border-right-style":
                        if (property.RawValue is CssConstantValue<LineStyle> borderRightStyle)
                        {
                            if (BorderRight == null)
                            {
                                BorderRight = new TableBorderStyle();
                            }

                            HasBorderRight = true;
                            BorderRight.DashType = GetDashType(borderRightStyle.Value);
                        }

                        break;

                    // Unlike the colour and style cases there is no type check here, and any width
                    // value is converted straight to pixels through the shared device.
                    case "border-top-width":

                        if (BorderTop == null)
                        {
                            BorderTop = new TableBorderStyle();
                        }

                        HasBorderTop = true;
                        // AsPx returns a double, so the cast to float may lose precision on very
                        // large or very fine widths.
                        BorderTop.Weight = (float)property.RawValue.AsPx(device, RenderMode.Horizontal);

                        break;

                    case "border-bottom-width":

                        if (BorderBottom == null)
                        {
                            BorderBottom = new TableBorderStyle();
                        }

                        HasBorderBottom = true;
                        BorderBottom.Weight = (float)property.RawValue.AsPx(device, RenderMode.Horizontal);

                        break;

                    case "border-left-width":

                        if (BorderLeft == null)
                        {
                            BorderLeft = new TableBorderStyle();
                        }

                        HasBorderLeft = true;
                        BorderLeft.Weight = (float)property.RawValue.AsPx(device, RenderMode.Horizontal);

                        break;

                    case "border-right-width":

                        if (BorderRight == null)
                        {
                            BorderRight = new TableBorderStyle();
                        }

                        HasBorderRight = true;
                        BorderRight.Weight = (float)property.RawValue.AsPx(device, RenderMode.Horizontal);

                        break;

                    // Text colour is set only for a plain colour value; other values leave Color
                    // null.
                    case TagColor:
                        if (property.RawValue is CssColorValue color)
                        {
                            Color = AsDrawingColor(color);
                        }

                        break;

                    case TagFontFamily:
                        // Only the first family in the list is kept, with its double quotes
                        // removed: "\"My Font\", serif" gives My Font. Single quotes and spaces
                        // around the name are left in place.
                        Name = property.Value.Split(',')[0].Replace("\"", string.Empty);

                        break;

                    case TagFontSize:
                    {
                        // Lengths and relative sizes are first converted to pixels; keyword sizes
                        // are expected to come back as 0 and are handled below.
                        Size = (float)property.RawValue.AsPx(device, RenderMode.Horizontal);
                        // A zero result triggers the keyword table, so "large" ends up as 18,
                        // while an explicit "0px" matches no keyword and ends up null.
                        if (Size == 0)
                        {
                            // The keyword match ignores case; each keyword maps to a fixed pixel
                            // size, from 9 for xx-small up to 32 for xx-large.
                            switch (property.RawValue.CssText.ToLower())
                            {
                                case "xx-small":
                                    Size = 9;
                                    break;

                                case "x-small":
                                    Size = 10;
                                    break;

                                case "small":
                                    Size = 13;
                                    break;

                                case "medium":
                                    Size = 16;
                                    break;

                                case "large":
                                    Size = 18;
                                    break;

                                case "x-large":
                                    Size = 24;
                                    break;

                                case "xx-large":
                                    Size = 32;
                                    break;

                                // Any other zero-sized value, such as an unrecognised keyword, is
                                // reported as no size instead of 0.
                                default:
                                    Size = null;
                                    break;
                            }
                        }
                    }

                        break;

                    case TagFontStyle:
                        // A case-insensitive substring test, so any value containing "italic"
                        // gives true and every other value, such as "normal" or "oblique", gives
                        // false rather than null.
                        Italic = System.Text.RegularExpressions.Regex.IsMatch(property.Value, ValueItalic,
                            System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        break;

                    case TagFontWeight:
                        if (property.RawValue is CssConstantValue<FontWeight> fontWeight)
                        {
                            // Normal and Lighter clear Bold while Bold and Bolder set it; any
                            // other weight keyword leaves the previous value, which may still be
                            // null.
                            Bold = fontWeight.Value switch
                            {
                                FontWeight.Normal => false,
                                FontWeight.Bold => true,
                                FontWeight.Bolder => true,
                                FontWeight.Lighter => false,
                                _ => Bold
                            };
                        }

                        break;

                    case TagTextAlign:
                        // Keywords not listed here hit the default branch and leave Alignment as
                        // it was.
                        if (property.RawValue is CssConstantValue<TextAlign> textAlign)
                        {
                            switch (textAlign.Value)
                            {
                                case TextAlign.Center:
                                    Alignment = Enums.TextAlign.Center;
                                    break;

                                case TextAlign.Justify:
                                    Alignment = Enums.TextAlign.Justify;
                                    break;

                                case TextAlign.Left:
                                    Alignment = Enums.TextAlign.Left;
                                    break;

                                case TextAlign.Right:
                                    Alignment = Enums.TextAlign.Right;
                                    break;

                                // Start and End are kept as Leading and Trailing rather than Left
                                // and Right, which leaves the direction to be resolved by whoever
                                // applies the alignment.
                                case TextAlign.Start:
                                    Alignment = Enums.TextAlign.Leading;
                                    break;

                                case TextAlign.End:
                                    Alignment = Enums.TextAlign.Trailing;
                                    break;

                                // MatchParent is treated as Justify.
                                case TextAlign.MatchParent:
                                    Alignment = Enums.TextAlign.Justify;
                                    break;

                                default:
                                    break;
                            }
                        }

                        break;

                    case TagTextDecorationLine:
                        if (property.RawValue is CssConstantValue<TextDecorationLine> textDecorationLine)
                        {
                            // Only Underline and LineThrough change state; any other value leaves
                            // both flags as they were.
                            switch (textDecorationLine.Value)
                            {
                                // Blink has no equivalent and is ignored on purpose.
                                case TextDecorationLine.Blink:
                                    break;

                                case TextDecorationLine.Underline:
                                    IsUnderlined = true;
                                    break;

                                case TextDecorationLine.LineThrough:
                                    StrikeThrough = true;
                                    break;
                            }
                        }

                        break;

                    case TagTextDecorationStyle:
                        // Dashed maps to Dash and Solid to Single; the stored style only takes
                        // effect through UnderlineStyle when an underline was also declared.
                        if (property.RawValue is CssConstantValue<TextDecorationStyle> textDecorationStyle)
                        {
                            switch (textDecorationStyle.Value)
                            {
                                case TextDecorationStyle.Solid:
                                    underlineStyle = TextUnderlineStyle.Single;
                                    break;

                                case TextDecorationStyle.Dotted:
                                    underlineStyle = TextUnderlineStyle.Dotted;
                                    break;

                                case TextDecorationStyle.Dashed:
                                    underlineStyle = TextUnderlineStyle.Dash;
                                    break;

                                case TextDecorationStyle.Wavy:
                                    underlineStyle = TextUnderlineStyle.Wavy;
                                    break;

                                case TextDecorationStyle.Double:
                                    underlineStyle = TextUnderlineStyle.Double;
                                    break;
                            }
                        }

                        break;

                    case TagTextShadow:
                        // Any text-shadow value, whatever it contains, sets Shadow to true.
                        Shadow = true;
                        break;

                    case TagTextTransform:
                        // Capitalize becomes Title case and None becomes AsIs, so an explicit none
                        // is kept apart from no declaration, which leaves TextCase null.
                        if (property.RawValue is CssConstantValue<TextTransform> textTransform)
                        {
                            switch (textTransform.Value)
                            {
                                case TextTransform.None:
                                    TextCase = Enums.TextCase.AsIs;
                                    break;

                                case TextTransform.Capitalize:
                                    TextCase = Enums.TextCase.Title;
                                    break;

                                case TextTransform.Uppercase:
                                    TextCase = Enums.TextCase.Upper;
                                    break;

                                case TextTransform.Lowercase:
                                    TextCase = Enums.TextCase.Lower;
                                    break;
                            }
                        }

                        break;

                    case TagVerticalAlign:
                        // Only keyword values reach this switch; lengths and percentages fail the
                        // type check and are ignored.
                        if (property.RawValue is CssConstantValue<VerticalAlignment> verticalAlignment)
                        {
                            switch (verticalAlignment.Value)
                            {
                                // Baseline is treated the same as Top.
                                case VerticalAlignment.Baseline:
                                    VerticalAlign = Enums.VerticalAlign.Top;
                                    break;

                                // Sub and Super set the subscript and superscript flags instead of
                                // VerticalAlign, so the cell alignment stays unset for them.
                                case VerticalAlignment.Sub:
                                    Subscript = true;
                                    break;

                                case VerticalAlignment.Super:
                                    Superscript = true;
                                    break;

                                // TextTop and Top both map to Top.
                                case VerticalAlignment.TextTop:
                                    VerticalAlign = Enums.VerticalAlign.Top;
                                    break;

                                case VerticalAlignment.TextBottom:
                                    VerticalAlign = Enums.VerticalAlign.Bottom;
                                    break;

                                case VerticalAlignment.Middle:
                                    VerticalAlign = Enums.VerticalAlign.Middle;
                                    break;

                                case VerticalAlignment.Top:
                                    VerticalAlign = Enums.VerticalAlign.Top;
                                    break;

                                case VerticalAlignment.Bottom:
                                    VerticalAlign = Enums.VerticalAlign.Bottom;
                                    break;

                                // Any other vertical-align keyword throws out of the constructor,
                                // so the whole style string fails to produce a helper.
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Converts a CSS border line style to a dash type: none and hidden give None, dotted gives
        /// RoundDot, dashed gives Dash.
        /// </summary>
        private static DashType GetDashType(LineStyle style)
        {
            switch (style)
            {
                case LineStyle.None:
                    return DashType.None;

                case LineStyle.Hidden:
                    return DashType.None;

                case LineStyle.Dotted:
                    return DashType.RoundDot;

                case LineStyle.Dashed:
                    return DashType.Dash;

                // Solid, double, groove, ridge, inset, outset and any other style all collapse to
                // a solid line.
                default:
                    return DashType.Solid;
            }
        }
    }
}
