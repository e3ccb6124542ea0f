/*
 * Turns a text content model into a Newtonsoft JSON tree. The result is a top-level object whose
 * "text" property holds a "blocks" array and a "defaultBlockStyle". Reading ConvertedJObject first
 * resets the bidi level and cursive flag for ranges whose effective span style names a variable.
 * It then hands the stored content, styles, font cache, colour factory and script analysis to
 * static serializers. Each block writes its spans, its style and its bidi/cursive runs, and the
 * runs are cut from the shared script analysis by the block's character offset. Null or empty
 * values are left out at every level, so an absent key means unset. EncodeVarText separately
 * rewrites span text in a tree that has already been built.
 */
using Zaldaren.Drawing.Text;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Resources;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Zaldaren.Text
{
    /// <summary>
    /// Holds the inputs for one conversion. All serialization is static and takes these inputs as
    /// arguments, so the instance only supplies what the ConvertedJObject getter needs.
    /// </summary>
    public sealed class JsonConverter
    {
        /// <summary>
        /// Key names used in the emitted JSON, and renaming any of them changes the format that
        /// readers of this output parse. Block style keys come first, then the keys for list style,
        /// span style, image, shadow and runs.
        /// </summary>
        public const string BlocksPropertyName = "blocks";
        public const string DefaultBlockStylePropertyName = "defaultBlockStyle";
        public const string TextPropertyName = "text";
        public const string FlowDirectionPropertyName = "flowDirection";
        public const string LeadingMarginPropertyName = "leadingMargin";
        public const string TrailingMarginPropertyName = "trailingMargin";
        public const string FirstLineMarginPropertyName = "firstLineMargin";
        public const string JustificationPropertyName = "justification";
        public const string DefaultTabStopPropertyName = "defaultTabStop";
        public const string CustomTabStopsPropertyName = "customTabStops";
        public const string ListLevelPropertyName = "listLevel";
        public const string LineSpacingRulePropertyName = "lineSpacingRule";
        public const string LineSpacingPropertyName = "lineSpacing";
        public const string IndentSizePropertyName = "indentSize";
        public const string SpacingBeforePropertyName = "spacingBefore";
        public const string SpacingAfterPropertyName = "spacingAfter";
        public const string BaseSpanStylePropertyName = "baseSpanStyle";

        public const string ListStylePropertyName = "listStyle";
        public const string ListTypePropertyName = "listType";
        public const string ListTypeFormatPropertyName = "listTypeFormat";
        public const string StartPropertyName = "start";
        public const string SizePropertyName = "size";
        public const string BulletCharPropertyName = "bulletChar";
        public const string BulletFontPropertyName = "bulletFont";
        public const string BulletPicturePropertyName = "bulletPicture";

        public const string ColorPropertyName = "color";
        public const string FontFamilyPropertyName = "fontFamily";
        public const string FontSizePropertyName = "fontSize";
        public const string FontIsBoldPropertyName = "fontIsBold";
        public const string FontIsItalicPropertyName = "fontIsItalic";
        public const string FontIsUnderlinePropertyName = "fontIsUnderline";
        public const string FontIsStrikeoutPropertyName = "fontIsStrikeout";
        public const string UnderlineStylePropertyName = "underlineStyle";
        public const string ElevationPropertyName = "elevation";
        public const string SpacingPropertyName = "spacing";
        public const string IgnoreKerningTablePropertyName = "ignoreKerningTable";
        public const string DisplayCasePropertyName = "displayCase";
        public const string DisplayCaseUpperValue = "upper";
        public const string LanguageIdPropertyName = "languageId";
        public const string LinkIdPropertyName = "linkId";
        public const string ShadowPropertyName = "shadow";
        public const string ImagePropertyName = "image";
        public const string ForegroundColorPropertyName = "foregroundColor";
        public const string BackgroundColorPropertyName = "backgroundColor";
        public const string UnderlineColorPropertyName = "underlineColor";
        public const string LinkColorPropertyName = "linkColor";

        public const string WidthPropertyName = "w";
        public const string HeightPropertyName = "h";
        public const string Base64PropertyName = "base64";

        public const string OffsetXPropertyName = "offsetX";
        public const string OffsetYPropertyName = "offsetY";

        public const string SpansPropertyName = "spans";
        public const string StylePropertyName = "style";
        public const string RunsPropertyName = "runs";
        /// <summary>
        /// Run keys are short, and a run's index is relative to the start of its block, not of the
        /// whole content.
        /// </summary>
        public const string IndexPropertyName = "idx";
        public const string LengthPropertyName = "len";

        public const string AscentPropertyName = "ascent";
        public const string DescentPropertyName = "descent";
        public const string LeadingPropertyName = "leading";
        public const string UnderlinePositionPropertyName = "underlinePosition";
        public const string UnderlineThicknessPropertyName = "underlineThickness";
        public const string XHeightPropertyName = "xHeight";

        public const string TextDirectionPropertyName = "direction";
        public const string IsCursivePropertyName = "cursive";

        public const string TagTypePropertyName= "tagType";

        /// <summary>
        /// The getter writes into scriptAnalysis, so any other holder of the same analysis object
        /// sees the changes made by reading ConvertedJObject.
        /// </summary>
        private readonly IContent content;
        private readonly IBlockStyle baseStyle;
        private readonly IFontCache fontCache;
        private readonly IColorFactory colorFactory;
        private readonly IScriptAnalysis scriptAnalysis;
        private readonly ITextStyleFactory textStyleFactory;

        public JsonConverter(IContent content, IBlockStyle baseStyle, IFontCache fontCache, IColorFactory colorFactory, IScriptAnalysis scriptAnalysis, ITextStyleFactory textStyleFactory)
        {
            this.content = content;
            this.baseStyle = baseStyle;
            this.fontCache = fontCache;
            this.colorFactory = colorFactory;
            this.scriptAnalysis = scriptAnalysis;
            this.textStyleFactory = textStyleFactory;
        }

        /// <summary>
        /// Nothing is cached. Each read repeats the analysis reset below and serializes the content
        /// again.
        /// </summary>
        public JObject ConvertedJObject
        {
            get
            {
                // Ranges whose effective span style carries a variable name are forced to bidi
                // level 0, which is left to right, and to non-cursive. Those stretches then
                // serialize as plain left-to-right text whatever script they contain.
                content.EffectiveSpanStylesWithRanges(new SpanStyle())
                    .Where(rangeStyle => !string.IsNullOrEmpty(rangeStyle.Value.VariableName))
                    .Select(rangeStyle => rangeStyle.Key)
                    .ToList()
                    .ForEach(r =>
                    {
                        scriptAnalysis.BidiRanges.Set(r, (byte)0);
                        scriptAnalysis.CursiveRanges.Set(r, false);
                    });

                return SerializeText(
                    content: content,
                    baseStyle: baseStyle,
                    fontCache: fontCache,
                    colorFactory: colorFactory,
                    analysis: scriptAnalysis,
                    textStyleFactory: textStyleFactory);
            }
        }

        /// <summary>
        /// Rewrites each span's text in place with the shared variable-text encoding. It expects
        /// the object that directly holds "blocks", which in ConvertedJObject's output is the value
        /// under "text". Given the wrapper instead, no blocks are found and nothing changes. Null
        /// input is ignored, and a span with no text gets the encoding of an empty string.
        /// </summary>
        public static void EncodeVarText(JObject jObject)
        {
            if (jObject == null) return;

            var blocks = jObject.Property(BlocksPropertyName, StringComparison.Ordinal)?.Values()?.Cast<JObject>() ?? Enumerable.Empty<JObject>();
            foreach (var block in blocks)
            {
                var spans = block.Property(SpansPropertyName, StringComparison.Ordinal)?.Values()?.Cast<JObject>() ?? Enumerable.Empty<JObject>();
                foreach (var span in spans)
                {
                    var text = span.Property(TextPropertyName, StringComparison.Ordinal)?.Value?.ToString() ?? string.Empty;
                    text = Zaldaren.Bridgewater.JsonUtils.EncodeVarText(text);
                    span[TextPropertyName] = text;
                }
            }
        }

        /// <summary>
        /// Builds the inner object with blocks and the default block style, then wraps it as
        /// {"text": {...}}.
        /// </summary>
        private static JObject SerializeText(IContent content, IBlockStyle baseStyle, IFontCache fontCache, IColorFactory colorFactory, IScriptAnalysis analysis, ITextStyleFactory textStyleFactory)
        {
            JObject serializedText = new JObject();

            // Pairs each block with its start offset in the whole content, which is the sum of the
            // lengths of the blocks before it. The first block sees a default pair with a null
            // key, so the lifted sum is null and becomes 0. Example: block lengths 5, 3 and 7 give
            // offsets 0, 5 and 8.
            List<KeyValuePair<IBlock, int?>> blocks = default;
            blocks = content.Blocks.Aggregate(
                seed: blocks = Enumerable.Empty<KeyValuePair<IBlock, int?>>().ToList(),
                func: (soFar, b) =>
                    {
                        var last = soFar.LastOrDefault();
                        soFar.Add(new KeyValuePair<IBlock, int?>(b, (last.Key?.Length + last.Value).GetValueOrDefault()));

                        return soFar;
                    });

            // The offsets go to GetRuns so that each block takes its own slice of the content-wide
            // script analysis.
            serializedText.AddProperty(
                name: BlocksPropertyName,
                content: new JArray(
                    blocks
                            .Select(b => SerializeBlock(
                            b: b.Key,
                            blockIndex: b.Value.Value,
                           fontCache: fontCache,
                           colorFactory: colorFactory,
                           analysis: analysis,
                           textStyleFactory: textStyleFactory,
                           documentBaseStyle: baseStyle))
                   )
            );

            // The document base style is written once here. Blocks also receive its base span
            // style, but only for font family fallback in SerializeSpan.
            serializedText.AddProperty(
                name: DefaultBlockStylePropertyName,
                content: SerializeBlockStyle(blockStyle: baseStyle, fontCache: fontCache, colorFactory: colorFactory, textStyleFactory: textStyleFactory)
            );

            return new JObject(new JProperty(TextPropertyName, serializedText));
        }

        /// <summary>
        /// Writes each block style value that is set, with nullable enums turned into camel case
        /// strings and nulls dropped by AddProperty. It returns null when nothing was written, so
        /// the caller leaves out the "style" or "defaultBlockStyle" key altogether.
        /// </summary>
        private static JObject SerializeBlockStyle(IBlockStyle blockStyle, IFontCache fontCache, IColorFactory colorFactory, ITextStyleFactory textStyleFactory)
        {
            var serialized = new JObject();

            serialized.AddProperty(FlowDirectionPropertyName, blockStyle.FlowDirection?.ToCamelCaseString());
            serialized.AddProperty(LeadingMarginPropertyName, blockStyle.LeadingMargin);
            serialized.AddProperty(TrailingMarginPropertyName, blockStyle.TrailingMargin);
            serialized.AddProperty(FirstLineMarginPropertyName, blockStyle.FirstLineMargin);
            serialized.AddProperty(JustificationPropertyName, blockStyle.Justification?.ToCamelCaseString());
            serialized.AddProperty(DefaultTabStopPropertyName, blockStyle.DefaultTabStop);
            // An empty tab stop list is left out, the same as a null one.
            serialized.AddProperty(CustomTabStopsPropertyName, blockStyle.CustomTabStops != null && blockStyle.CustomTabStops.Any() ? new JArray(blockStyle.CustomTabStops) : null);
            serialized.AddProperty(ListLevelPropertyName, blockStyle.IndentLevel);
            serialized.AddProperty(LineSpacingRulePropertyName, blockStyle.LineSpacingRule?.ToCamelCaseString());
            serialized.AddProperty(LineSpacingPropertyName, blockStyle.LineSpacing);
            serialized.AddProperty(IndentSizePropertyName, blockStyle.IndentSize);
            serialized.AddProperty(SpacingBeforePropertyName, blockStyle.SpacingBefore);
            serialized.AddProperty(SpacingAfterPropertyName, blockStyle.SpacingAfter);
            // No fallback fonts are passed here, so the base span font family is written as a
            // single mapped name.
            serialized.AddProperty(BaseSpanStylePropertyName, SerializeSpanStyle(spanStyle: blockStyle.BaseSpanStyle, fallbackFontsProvider: null, originalFontFamily: null, fontCache: fontCache, factory: colorFactory));
            serialized.AddProperty(ListStylePropertyName, SerializeListStyle(blockStyle.ListStyle, colorFactory));
            // The tag type is the level of the text style that the factory resolves, written as
            // text. A null factory or an unresolved style leaves the key out.
            serialized.AddProperty(TagTypePropertyName, textStyleFactory?.GetTextStyle(blockStyle.TextStyle)?.Level.ToString());


            return serialized.Properties().Any() ? serialized : null;
        }
        /// <summary>
        /// Returns null when there is no list style or when none of its values is set.
        /// </summary>
        private static JObject SerializeListStyle(IListStyle listStyle, IColorFactory factory)
        {
            if (listStyle == null) return null;

            // A bullet list with no bullet character or font of its own borrows them from the
            // standard bullet style, while other list types leave them unset. The character is
            // written as its numeric UTF-16 code, not as a string.
            var defaultBullet = listStyle.ListType == ListType.Bullet;
            var bullet = ListStyles.Bullet;
            char? bulletChar = listStyle.BulletChar ?? (defaultBullet ? bullet.BulletChar : default(char?)); ;
            ushort? bulletAsUShort = bulletChar == null ? default(ushort?) : (ushort)bulletChar;
            var font = listStyle.BulletFont ?? (defaultBullet ? bullet.BulletFont : null);
            var serialized = new JObject();


            serialized.AddProperty(ListTypePropertyName, listStyle.ListType?.ToCamelCaseString());
            serialized.AddProperty(ListTypeFormatPropertyName, listStyle.ListTypeFormat?.ToCamelCaseString());
            serialized.AddProperty(StartPropertyName, listStyle.Start);
            serialized.AddProperty(SizePropertyName, listStyle.EffectiveSizePercent);
            serialized.AddProperty(BulletCharPropertyName, bulletAsUShort);
            serialized.AddProperty(BulletFontPropertyName, font);
            serialized.AddProperty(BulletPicturePropertyName, SerializeImage(listStyle.BulletPicture));
            serialized.AddColorProperty(ColorPropertyName, listStyle.Color, factory);

            return serialized.Properties().Any() ? serialized : null;
        }

        /// <summary>
        /// The font family is written as one mapped name, or as a comma separated list when the
        /// span supplies fallback fonts. In the list the mapped original family comes first, then
        /// each mapped fallback, and names that map to null or empty are dropped. Example: an
        /// original family mapping to A with fallbacks mapping to B and null gives "A, B".
        /// </summary>
        private static JObject SerializeSpanStyle(ISpanStyle spanStyle, IFallbackFontsProvider fallbackFontsProvider, string originalFontFamily, IFontCache fontCache, IColorFactory factory)
        {
            var serialized = new JObject();
            if (fallbackFontsProvider != null && fallbackFontsProvider.FallbackFonts != null && fallbackFontsProvider.FallbackFonts.Any())
            {
                // The original family passed from SerializeSpan takes precedence over the stacked
                // style's family.
                var fontFamily = !string.IsNullOrEmpty(originalFontFamily) ? originalFontFamily : spanStyle.FontFamily;
                var actualFontName = ActualFontName(fontCache, fontFamily);
                var fallbackFonts = fallbackFontsProvider.FallbackFonts.Select(f => ActualFontName(fontCache, f));
                var fullFontFamilyString = string.Join(", ", new string[] { actualFontName }.Concat(fallbackFonts).Where(f => !string.IsNullOrEmpty(f)));
                serialized.AddProperty(FontFamilyPropertyName, fullFontFamilyString);
            }
            else
            {
                serialized.AddProperty(FontFamilyPropertyName, ActualFontName(fontCache, spanStyle.FontFamily));
            }
            serialized.AddProperty(FontSizePropertyName, spanStyle.FontSize);
            serialized.AddProperty(FontIsBoldPropertyName, spanStyle.FontIsBold);
            serialized.AddProperty(FontIsItalicPropertyName, spanStyle.FontIsItalic);
            serialized.AddProperty(FontIsUnderlinePropertyName, spanStyle.FontIsUnderline);
            serialized.AddProperty(FontIsStrikeoutPropertyName, spanStyle.FontIsStrikeout);
            serialized.AddProperty(UnderlineStylePropertyName, spanStyle.UnderlineStyle?.ToCamelCaseString());
            serialized.AddProperty(ElevationPropertyName, spanStyle.Elevation?.ToCamelCaseString());
            serialized.AddProperty(SpacingPropertyName, spanStyle.Spacing);
            serialized.AddProperty(IgnoreKerningTablePropertyName, spanStyle.IgnoreKerningTable);
            serialized.AddProperty(DisplayCasePropertyName, spanStyle.DisplayCase?.ToCamelCaseString());
            serialized.AddProperty(LanguageIdPropertyName, spanStyle.LanguageId);

            // An empty GUID counts as no link and is not written.
            if (spanStyle.LinkId != null)
            {
                if (spanStyle.LinkId.Value != Guid.Empty)
                {
                    serialized.AddProperty(LinkIdPropertyName, spanStyle.LinkId);
                }
            }

            // The shadow and image helpers return null when there is nothing to write, so these
            // keys are simply omitted.
            serialized.AddProperty(ShadowPropertyName, SerializeShadowStyle(spanStyle.Shadow));
            serialized.AddProperty(ImagePropertyName, SerializeImage(spanStyle.Image));
            serialized.AddColorProperty(ForegroundColorPropertyName, spanStyle.ForegroundColor, factory);
            serialized.AddColorProperty(BackgroundColorPropertyName, spanStyle.BackgroundColor, factory);
            serialized.AddColorProperty(UnderlineColorPropertyName, spanStyle.UnderlineColor, factory);
            serialized.AddColorProperty(LinkColorPropertyName, spanStyle.LinkColor, factory);
            return serialized.Properties().Any() ? serialized : null;
        }

        /// <summary>
        /// Resolves a family through the font cache's placeholder mapping and then the font
        /// definitions table. It returns null when the cache yields no name, and callers then omit
        /// or filter that name out.
        /// </summary>
        private static string ActualFontName(IFontCache fontCache, string fontFamily)
        {
            var fontPlaceholder = fontCache.FamilyNameFromPlaceholder(fontFamily);
            if (fontPlaceholder == null) return null;

            var fontDefinition = Fonts.Definitions.GetFontNameDefinition(fontPlaceholder);
            //Missing fonts fall back to Arial
            return fontDefinition == null ? "Arial" : fontDefinition.Name;
        }

        /// <summary>
        /// A null image gives null, so the key is left out.
        /// </summary>
        private static JObject SerializeImage(IImageGlyph image)
        {
            if (image == null) return null;
            var serialized = new JObject();


            serialized.AddProperty(WidthPropertyName, image.Size.Width);
            serialized.AddProperty(HeightPropertyName, image.Size.Height);
            serialized.AddProperty(Base64PropertyName, 0);
            return serialized;
        }

        /// <summary>
        /// A shadow whose colour is empty or transparent counts as no shadow. The offset's width
        /// and height become the x and y offsets. The colour is a System.Drawing colour, so it goes
        /// straight through ColorTranslator.ToHtml without the colour factory.
        /// </summary>
        private static JObject SerializeShadowStyle(IShadowStyle shadowStyle)
        {
            if (shadowStyle == null || shadowStyle.Color.IsTransparent() || shadowStyle.Color.IsEmpty) return null;
            var serialized = new JObject();

            serialized.AddProperty(OffsetXPropertyName, shadowStyle.Offset.Width);
            serialized.AddProperty(OffsetYPropertyName, shadowStyle.Offset.Height);
            serialized.AddProperty(ColorPropertyName, ColorTranslator.ToHtml(shadowStyle.Color));
            return serialized;
        }

        /// <summary>
        /// Unlike the style helpers, this always returns an object, because the spans and runs
        /// arrays are added even when they are empty. Each span also receives the block's and the
        /// document's base span styles for resolving its font family.
        /// </summary>
        private static JObject SerializeBlock(IBlock b, int blockIndex, IFontCache fontCache, IColorFactory colorFactory, IScriptAnalysis analysis, ITextStyleFactory textStyleFactory, IBlockStyle documentBaseStyle)
        {
            var serialized = new JObject();

            serialized.AddProperty(
                name: SpansPropertyName,
                content: new JArray(
                    b.Spans.Select(s => SerializeSpan(s, b.Style.BaseSpanStyle, documentBaseStyle?.BaseSpanStyle, fontCache, colorFactory))
                )
            );

            serialized.AddProperty(
                name: StylePropertyName,
                content: SerializeBlockStyle(b.Style, fontCache, colorFactory, textStyleFactory: textStyleFactory)
            );

            // Runs are computed from the block's content offset and its length, then stored with
            // block-relative indexes.
            serialized.AddProperty(
                name: RunsPropertyName,
                content: new JArray(GetRuns(
                    index: blockIndex,
                    length: b.Length,
                    analysis: analysis).Select(SerializeRun))
            );

            return serialized;
        }

        /// <summary>
        /// A run's direction is written under the same "flowDirection" key that block styles use.
        /// </summary>
        private static JObject SerializeRun(BidiRun run)
        {
            var serialized = new JObject();

            serialized.AddProperty(IndexPropertyName, run.Index);
            serialized.AddProperty(LengthPropertyName, run.Length);
            serialized.AddProperty(FlowDirectionPropertyName, run.FlowDirection.ToCamelCaseString());
            serialized.AddProperty(IsCursivePropertyName, run.IsCursive);

            return serialized;
        }

        /// <summary>
        /// One stretch of a block in which both the bidi direction and the cursive flag stay
        /// constant. Index is relative to the block start.
        /// </summary>
        internal class BidiRun
        {
            public int Index;
            public int Length;
            public FlowDirection FlowDirection;
            public bool IsCursive;
        }

        /// <summary>
        /// Splits a block into runs by merging two range lists, bidi levels and cursive flags, each
        /// restricted to the block's range. It yields nothing for an empty block or when there is
        /// no analysis.
        /// </summary>
        private static IEnumerable<BidiRun> GetRuns(int index, int length, IScriptAnalysis analysis)
        {
            if (length == 0 || analysis == null) yield break;

            Range blockRange = new Range(index, index + length);

            List<KeyValuePair<Range, byte>> bidiRanges = analysis.BidiRanges.Sub(blockRange).ToList();
            List<KeyValuePair<Range, bool>> cursiveRanges = analysis.CursiveRanges.Sub(blockRange).ToList();

            // The loop expects both sub-range lists to cover the block with no gaps. It stops only
            // when a run reaches the block end, and otherwise keeps stepping through the lists.
            int bidiIndex = 0, cursiveIndex = 0;
            for (; ; )
            {
                // The run is the overlap of the current bidi range, the current cursive range and
                // the block, shifted by -index to be block-relative. Example: a block at 10 with
                // length 6, bidi ranges [10,13) at level 0 and [13,16) at level 1, and one cursive
                // range [10,16). The first run is then [0,3), left to right.
                Range runRange = bidiRanges[bidiIndex].Key.Intersect(cursiveRanges[cursiveIndex].Key).Intersect(blockRange).Offset(-index);

                // Odd bidi levels are right to left and even ones left to right, as in the Unicode
                // bidirectional algorithm.
                yield return new BidiRun()
                {
                    Index = runRange.Begin,
                    Length = runRange.Length,
                    FlowDirection = (bidiRanges[bidiIndex].Value & 1) != 0 ? FlowDirection.RightToLeft : FlowDirection.LeftToRight,
                    IsCursive = cursiveRanges[cursiveIndex].Value != false
                };

                // The run's end is block-relative, so comparing it with the block length detects
                // the last run. In the example the second run [3,6) ends at 6 and stops the loop.
                if (runRange.End == blockRange.Length) break;

                // Advance whichever range ends first, or both when they end together, so the next
                // overlap starts where this one ended. In the example the bidi range ends at 13,
                // before the cursive range at 16, so only the bidi index moves.
                if (bidiRanges[bidiIndex].Key.End == cursiveRanges[cursiveIndex].Key.End)
                {
                    bidiIndex++;
                    cursiveIndex++;
                }
                else if (bidiRanges[bidiIndex].Key.End < cursiveRanges[cursiveIndex].Key.End)
                {
                    bidiIndex++;
                }
                else
                {
                    cursiveIndex++;
                }
            }
        }

        /// <summary>
        /// The span's font family falls back from its own style to the block's base span style,
        /// then to the document's base span style. The cache's family for that placeholder is
        /// passed on as the original family.
        /// </summary>
        private static JObject SerializeSpan(ISpan s, ISpanStyle blockBaseSpanStyle, ISpanStyle documentBaseSpanStyle, IFontCache fontCache, IColorFactory colorFactory)
        {
            var serialized = new JObject();

            serialized.AddProperty(
                name: TextPropertyName,
                content: s.Text
            );

            // A span that also provides fallback fonts gets the comma separated family list in
            // SerializeSpanStyle; for any other span, fonts is null.
            var fonts = s as IFallbackFontsProvider;
            var fontFamily = s.Style.FontFamily ?? blockBaseSpanStyle?.FontFamily ?? documentBaseSpanStyle?.FontFamily;
            var originalFontFamily = fontCache.FamilyNameFromPlaceholder(fontFamily);
            // Only the block's base span style is stacked onto the span's own style. The
            // document's base style affects nothing but the font family chosen above.
            ISpanStyle style = SpanStyles.Stacked(s.Style, blockBaseSpanStyle);

            serialized.AddProperty(
                name: StylePropertyName,
                content: SerializeSpanStyle(spanStyle: style, fallbackFontsProvider: fonts, originalFontFamily: originalFontFamily, fontCache: fontCache, factory: colorFactory)
            );

            return serialized;
        }
    }
}
