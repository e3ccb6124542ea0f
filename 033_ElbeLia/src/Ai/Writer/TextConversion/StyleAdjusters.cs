/*
 * Supplies the per-element style adjusters that the AI writer block style extractor applies to
 * HTML. The ul and ol adjusters build list block styles, li reads CSS margins, the list type and
 * bullet attributes, and h1 to h4 map to heading text style references. Each adjuster starts from
 * the parent's block style and returns a new one, so indentation and list settings build up
 * through nested elements.
 */
using System.Collections.ObjectModel;

using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.Text;
using Zaldaren.Text.Html;
using Zaldaren.Text.TextConversion.HtmlToDocumentState;
using static Zaldaren.Text.TextConversion.HtmlToDocumentState.BlockStyleExtractor;

using HtmlAgilityPack;
using Zaldaren.Text.Xml;
using System.Collections.Generic;
using System.Linq;
using BlockStyle = Zaldaren.Text.BlockStyle;
using ListStyle = Zaldaren.Text.ListStyle;

namespace ElbeLia.Ai.Writer.TextConversion
{
    public static class StyleAdjusters
    {
        private const int NumberedListIndent = 36;
        private const int BulletedListIndent = 18;

        private static IBlockStyle BuildListStyle(
            HtmlNode node,
            IBlockStyle parentStyle,
            float? fontSize)
        {
            // By operator precedence this is (IndentLevel + 1) ?? 0: a parent with no level gives
            // 0, and a parent at level 0 gives 1.
            var indentLevel = parentStyle.IndentLevel + 1 ?? 0;
            // The tag sets the default type, an HTML type attribute overrides it, and a CSS
            // list-style-type overrides both because it is read last; an unknown type value falls
            // back to arabic numbering.
            var type = node.Name == "ul" ? ListType.Bullet : ListType.ListNumberedAsArabic;

            if (node.Attributes.Contains("type"))
            {
                type = node.Attributes["type"].Value switch
                {
                    "1" => ListType.ListNumberedAsArabic,
                    "a" => ListType.ListNumberAsLCLetter,
                    "A" => ListType.ListNumberAsUCLetter,
                    "i" => ListType.ListNumberAsLCRoman,
                    "I" => ListType.ListNumberAsUCRoman,
                    _ => ListType.ListNumberedAsArabic
                };
            }

            foreach (var style in node.GetStyleAttributeValues())
            {
                if (style.AttributeKey == "list-style-type")
                {
                    type = GetListType(style);
                }
            }

            // Every numbered variant shares the NumberedAsArabic base, and the chosen type is then
            // set on a copy of it.
            var baseListStyle = type switch
                                {
                                    ListType.ListNumberedAsArabic => ListStyles.NumberedAsArabic,
                                    ListType.ListNumberAsLCLetter => ListStyles.NumberedAsArabic,
                                    ListType.ListNumberAsUCLetter => ListStyles.NumberedAsArabic,
                                    ListType.ListNumberAsLCRoman => ListStyles.NumberedAsArabic,
                                    ListType.ListNumberAsUCRoman => ListStyles.NumberedAsArabic,
                                    _ => ListStyles.Bullet
                                };

            var listStyle = new ListStyle(baseListStyle)
                            {
                                ListType = type
                            };

            // The indent is 36 for numbered lists and 18 for bullets unless a positive font size
            // is given. In that case it is the font size times 3 or times 1.5, truncated. A 12
            // font gives 36 or 18, the same as the fixed values.
            var indentSize = baseListStyle == ListStyles.NumberedAsArabic ? NumberedListIndent : BulletedListIndent;

            if (fontSize.HasValue && fontSize.Value > 0)
            {
                var fs = fontSize * (baseListStyle == ListStyles.Bullet ? 1.5 : 3);
                indentSize = (int)fs!.Value;
            }

            // For a bullet list at level 2 with indent 18, the first line starts at 36 and wrapped
            // lines at 54, which leaves one indent step for the marker.
            var marginLeft = indentSize * indentLevel;

            return new BlockStyle(parentStyle)
            {
                IndentLevel = indentLevel,
                FirstLineMargin = marginLeft,
                LeadingMargin = marginLeft + indentSize,
                ListStyle = listStyle,
            };
        }

        /// <summary>
        /// Starts from the parent's style, which is normally the list's, and overrides margins and
        /// list type from inline CSS. It then takes the bullet font and character from data-sl-
        /// attributes where they are present.
        /// </summary>
        private static IBlockStyle BuildListItemStyle(
            HtmlNode node,
            IBlockStyle parentStyle)
        {
            var style = new BlockStyle(parentStyle);
            foreach (var attributeValue in node.GetStyleAttributeValues())
            {
                switch (attributeValue.AttributeKey)
                {
                    case "margin-left":
                        style.LeadingMargin = GetSizeValue(attributeValue.AttributeValue);
                        break;
                    case "text-indent":
                        style.FirstLineMargin = GetSizeValue(attributeValue.AttributeValue);
                        break;
                    case "list-style-type":
                        style.ListStyle = new ListStyle(style.ListStyle) { ListType = GetListType(attributeValue) };
                        break;
                }
            }

            var listStyle = style.ListStyle;
            // When neither the parent nor the CSS supplied a list style, there is nothing to
            // attach bullet settings to, so the style is returned as it is.
            if (listStyle is null)
            {
                return style;
            }

            var fontFamily = node.Attributes["data-sl-bullet-font"]?.Value ?? listStyle.BulletFont;
            // Only the first character of data-sl-bullet-char is used; the list's own bullet
            // character applies only when the attribute is absent.
            var bulletChar = node.Attributes["data-sl-bullet-char"]?.Value.FirstOrDefault() ?? listStyle.BulletChar;

            style.ListStyle = new ListStyle(listStyle)
                              {
                                  BulletFont = fontFamily,
                                  BulletChar = bulletChar
                              };

            return style;
        }

        /// <summary>
        /// The first item of the parser's result is cast to int, so any fraction is truncated and
        /// the unit is not applied.
        /// </summary>
        private static int GetSizeValue(string cssSize)
        {
            var sizeValue = CssSizeParser.ParseSizeValue(cssSize);
            return (int)sizeValue.Item1!;
        }

        /// <summary>
        /// Maps CSS list-style-type keywords to numbered types; any other value, disc or circle
        /// included, yields arabic numbering.
        /// </summary>
        private static ListType GetListType(CssStyleAttributeValue style)
        {
            return style.AttributeValue switch
            {
                "decimal" => ListType.ListNumberedAsArabic,
                "lower-alpha" => ListType.ListNumberAsLCLetter,
                "upper-alpha" => ListType.ListNumberAsUCLetter,
                "lower-roman" => ListType.ListNumberAsLCRoman,
                "upper-roman" => ListType.ListNumberAsUCRoman,
                _ => ListType.ListNumberedAsArabic,
            };
        }

        /// <summary>
        /// Keys are lowercase element names; only the ul and ol entries use the font size argument,
        /// and the others discard it.
        /// </summary>
        private static readonly IDictionary<string, StyleAdjuster> InternalAdjusters = new Dictionary<string, StyleAdjuster>
        {
            {
                "ul", BuildListStyle
            },

            {
                "ol", BuildListStyle
            },

            {
                "li", (htmlNode, parentStyle, _) => BuildListItemStyle(htmlNode, parentStyle)
            },

            {
                "h1", (htmlNode, parentStyle, _) => BuildHeaderStyle(parentStyle, "h1")
            },

            {
                "h2", (htmlNode, parentStyle, _) => BuildHeaderStyle(parentStyle, "h2")
            },

            {
                "h3", (htmlNode, parentStyle, _) => BuildHeaderStyle(parentStyle, "h3")
            },

            {
                "h4", (htmlNode, parentStyle, _) => BuildHeaderStyle(parentStyle, "h4")
            },
        };

        /// <summary>
        /// Maps heading element names to the text style levels used to name style references.
        /// </summary>
        private static readonly IDictionary<string, TextStyleLevel> StyleRefMap = new Dictionary<string, TextStyleLevel>
        {
            { "h1", TextStyleLevel.H1 },
            { "h2", TextStyleLevel.H2 },
            { "h3", TextStyleLevel.H3 },
            { "h4", TextStyleLevel.H4 }
        };

        private static IBlockStyle BuildHeaderStyle(IBlockStyle parentStyle, string elementName)
        {
            // Names outside the map fall back to the paragraph style reference; the adjuster table
            // passes only h1 to h4.
            if (!StyleRefMap.TryGetValue(elementName, out var textStyleLevel))
            {
                return new BlockStyle(parentStyle, new TextStyleRef(TextStyleLevel.P.ToString()));
            }

            return new BlockStyle(parentStyle, new TextStyleRef(textStyleLevel.ToString()));
        }

        /// <summary>
        /// A read-only view over the private table; AiWriterBlockGenerator passes it to
        /// BlockStyleExtractor.
        /// </summary>
        public static IDictionary<string, StyleAdjuster> AiWriterStyleAdjusters = new ReadOnlyDictionary<string, StyleAdjuster>(InternalAdjusters);
    }
}
