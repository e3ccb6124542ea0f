/*
 * Collects the text a player project uses, groups its glyphs into one record per font, and on save
 * writes those fonts out as vector outlines, a fonts.xml description and, for HTML5 output, base64
 * WOFF data. Callers feed text in through Add or RestoreFontDescriptors, which register fonts and
 * glyphs in the shared Fonts instance, and then call Save once. Save turns each collected font
 * into a vector font, and that step also fixes each glyph's WOFF character code. The WOFF glyph
 * map is read only after that. Glyphs addressed by glyph index get a code point from the font's
 * private-use or unused ranges.
 */
using Zaldaren.AxInterop.ShockwaveFlashObjects;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Frame;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Vector;
using Zaldaren.Model.Text;
using Zaldaren.Player.Fonts;
using Zaldaren.Runtime.InteropServices;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Zaldaren.Player
{
    public sealed partial class PlayerText : DisposableBase
    {
        /// <summary>
        /// Joined to the HTML5 output folder in Fonts.Save to get the directory that is emptied
        /// before the WOFF data is produced.
        /// </summary>
        private const string RelativeFontsPath = @"..\html5\data\fonts";

        /// <summary>
        /// Answers whether a font name is installed, and supplies the default Unicode font to use
        /// when it is not.
        /// </summary>
        private readonly Drawing.Text.IFonts systemFonts;
        /// <summary>
        /// Shared by every Add, RestoreFontDescriptors and Save call on this instance, so all text
        /// added here ends up in the one set of fonts that Save writes.
        /// </summary>
        private readonly Fonts fonts = new Fonts();

        /// <summary>
        /// When no font source is passed in, a new Drawing.Text.Fonts is created here.
        /// </summary>
        public PlayerText(Drawing.Text.IFonts systemFonts = null)
        {
            this.systemFonts = systemFonts ?? new Drawing.Text.Fonts();
        }

        /// <summary>
        /// The TextBlock writes the text record and calls GetFontId back for each font it needs an
        /// id for. The descriptors it returns can later be passed to RestoreFontDescriptors to
        /// rebuild the same fonts.
        /// </summary>
        public FontDescriptors Add(ITextProvider textProvider, Bridgewater.Player.Objects.Data.bwTextData textData)
        {
            var textBlock = new TextBlock(textData, textProvider, fonts, systemFonts);
            textBlock.Write(GetFontId);
            return textBlock.FontDescriptors;
        }

        /// <summary>
        /// A font that is not installed is looked up under the default Unicode font's name instead.
        /// A font item with the resulting vector font name must already be registered in fonts.
        /// </summary>
        private string GetFontId(TextRec textRecord)
        {
            var fontName = textRecord.FontName;
            if (!systemFonts.IsInstalled(fontName))
                fontName = Drawing.Text.Fonts.DefaultUnicodeFont;

            var vectorFontName = GetVectorFontName(fontName, textRecord.FontStyle, textRecord.CharSet);
            return fonts.GetFontIdByName(vectorFontName);
        }

        /// <summary>
        /// The name is built only from name, style and character set, the same three fields that
        /// FontItem.Equals compares.
        /// </summary>
        internal static string GetVectorFontName(FontItem fontItem)
        {
            return GetVectorFontName(fontItem.Name, fontItem.Style, fontItem.CharSet);
        }

        /// <summary>
        /// The unique key makes each call return a different name. GetFontIdByName therefore
        /// matches only on the part before the separating space.
        /// </summary>
        private static string GetVectorFontAssetName(FontItem fontItem)
        {
            return GetVectorFontName(fontItem) + " " + CommonUtils.GetUniqueKey();
        }

        /// <summary>
        /// Builds the outline font for one font item and records each glyph it embeds in
        /// playerFonts. The asset name is made once here, so the vector font and all of its embed
        /// records share the same unique suffix.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private static bwVectorFont WriteVectorFont(PlayerFontEmbedDefinitions playerFonts, FontItem fontItem)
        {
            var vectorFontName = GetVectorFontAssetName(fontItem);
            var vectorFont = new bwVectorFont(vectorFontName, fontItem.Id);

            // Outlines come from the font item's own name, character set and style. This metrics
            // object is disposed once all glyphs have been read.
            using (var glyphMetrics = new GlyphMetrics(fontItem.Name, fontItem.CharSet, fontItem.Style))
            {
                // This must run before the loop because each glyph's WoffCharCode is copied onto
                // its outline below, and Fonts.Save later reads the same codes through GlyphMap.
                fontItem.CalculateWoffCharCodes();
                foreach (GlyphEntry glyphEntry in fontItem.Glyphs)
                {
                    var code = glyphEntry.Code;
                    var glyphIndex = glyphEntry.GlyphIndex;
                    var actualGlyph = glyphEntry.ActualCodePoint;

                    // code and glyphIndex are passed by reference, so the lookup can change them,
                    // and their values after the call are the ones recorded in the embed entry.
                    var vectorGlyph = glyphMetrics.GetGlyphOutline(ref code, ref glyphIndex);
                    if (glyphEntry.Code != ' ' && glyphEntry.GlyphIndex == 0 && vectorGlyph.Path.Length <= 1)
                    {
                        // fall back on default font if the requested font doesn't have the glyph
                        //  ('not defined' box)
                        using (var dummyGlyphMetrics = new GlyphMetrics(Drawing.Text.Fonts.DefaultUnicodeFont, fontItem.CharSet, fontItem.Style))
                        {
                            // The first lookup may have changed code and glyphIndex through ref,
                            // so both are reset to the entry's values before retrying with the
                            // default font.
                            glyphIndex = glyphEntry.GlyphIndex;
                            code = glyphEntry.Code;
                            vectorGlyph = dummyGlyphMetrics.GetGlyphOutline(ref code, ref glyphIndex);
                        }
                    }

                    // The outline carries the same WOFF code and position in the font's glyph list
                    // as the entry. This keeps the vector glyph in step with the WOFF glyph map
                    // built from the same entries.
                    vectorGlyph.WoffCharCode = glyphEntry.WoffCharCode;
                    vectorGlyph.Index = glyphEntry.Index;

                    vectorFont.AddGlyph(vectorGlyph);

                    // The glyph index is written as a single char, and the code is the value left
                    // after any fallback lookup.
                    playerFonts.AddTextToEmbed(fontItem.Name, fontItem.Style, code.ToString(), ((char)glyphIndex).ToString(),
                        actualGlyph.ToString(), PlayerTextType.Font, vectorFontName);
                }
            }

            return vectorFont;
        }

        /// <summary>
        /// Fonts.Save does all the work; this class adds nothing to it.
        /// </summary>
        public bwFonts Save(IPlayerService service, bwContent content, PlayerFontEmbedDefinitions playerFonts)
        {
            return fonts.Save(service, content, playerFonts);
        }

        /// <summary>
        /// The nested font objects hold no handles: the GDI fonts and glyph metrics used in this
        /// file are disposed in the using blocks where they are created.
        /// </summary>
        [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected override void DisposeManagedResources()
        {
        }

        [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected override void DisposeUnmanagedResources()
        {
        }

        /// <summary>
        /// Replays stored descriptors through AddFont and discards the glyph lists it returns.
        /// Fonts and glyphs that already exist are reused, so replaying descriptors already added
        /// creates no second copies.
        /// </summary>
        public void RestoreFontDescriptors(FontDescriptors fontDescriptors)
        {
            foreach (var fontDescriptor in fontDescriptors)
            {
                fonts.AddFont(fontDescriptor);
            }
        }

        /// <summary>
        /// One run of text in a single font and style, with its layout data. Its nullable members
        /// can be left unset.
        /// </summary>
        public struct TextRec
        {
            public List<GlyphEntry> Glyphs { get; set; }

            public string Text
            {
                get
                {
                    // Rebuilt on every read from the glyphs' Code values, which are the mapped
                    // code points and may be private-use characters rather than the original text.
                    return new string(Glyphs.Select(glyph => glyph.Code).ToArray());
                }
            }
            public string FontName { get; set; }
            public float FontSizePixels { get; set; }
            public FontStyle FontStyle { get; set; }
            public uint CharSet { get; set; }
            public Color ForeColor { get; set; }
            public Color BackColor { get; set; }
            public RectangleF Bounds { get; set; }
            public PointF PtRef { get; set; }
            public int[] WordIndices { get; set; }
            public float? Ascent { get; set; }
            public float? FontHeight { get; set; }
            public int? TextPosition { get; set; }
            public string RefId { get; set; }
        }

        /// <summary>
        /// One glyph of a font. As a font entry, Index is its position in FontItem.Glyphs. As an
        /// entry of rendered text, it also carries that character's advance and vertical offset.
        /// </summary>
        public sealed class GlyphEntry
        {
            public char Code { get; }
            public char[] CharCodes { get; }
            // The private use char used for WOFF
            public char WoffCharCode { get; set; }
            public float Advance { get; }
            public int Index { get; }
            public int GlyphIndex { get; }
            public float YOffset { get; }
            public char ActualCodePoint { get; }

            public GlyphEntry(char code, char[] charCodes, float advance, int index, int glyphIndex = 0, float yOffset = 0f, char actualCodePoint = '\0')
            {
                Code = code;
                CharCodes = charCodes;
                Advance = advance;
                Index = index;
                GlyphIndex = glyphIndex;
                YOffset = yOffset;
                ActualCodePoint = actualCodePoint;
            }

            /// <summary>
            /// Two entries count as equal when Code and GlyphIndex match. Advance, Index, offset
            /// and character codes are ignored, and GetHashCode uses the same two fields.
            /// </summary>
            public override bool Equals(object obj)
            {
                var item = obj as GlyphEntry;

                return item != null && ((Code == item.Code) && (GlyphIndex == item.GlyphIndex));
            }

            public override int GetHashCode()
            {
                return Code.GetHashCode() ^ GlyphIndex.GetHashCode();
            }

            public override string ToString()
            {
                return "{Code=" + Code + ",Index=" + Index.ToString(CultureInfo.CurrentCulture)
                    + ",GlyphIndex=" + GlyphIndex.ToString(CultureInfo.CurrentCulture) + "}";
            }
        }

        /// <summary>
        /// One font identified by name, style and character set. It owns the glyphs collected for
        /// that font, the code point mapping used for glyph-index text, and the counters that hand
        /// out spare code points.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Nested class hides functionality from external clients")]
        internal sealed class FontItem
        {
            public string Id { get; }
            public string Name { get; }
            public uint CharSet { get; }
            public FontStyle Style { get; }
            public bool? SimulateBold { get; }
            public bool? SimulateItalic { get; }
            public object TagData { get; }

            /// <summary>
            /// Gives every glyph the character it will use in the WOFF font. Arabic-block glyphs
            /// (U+0600 to U+06FF) and glyphs whose first character is shared with a different glyph
            /// index get sequential private-use codes from U+E000. Example: glyphs with index 5 and
            /// 9 that both have first character 'A' get U+E000 and U+E001.
            /// </summary>
            public void CalculateWoffCharCodes()
            {
                var glyphs = Glyphs.ToList();
                // The sort works on a copy of the list, but the entries are the same objects, so
                // the codes assigned below land on Glyphs. Sorting by glyph index makes the
                // private-use codes follow glyph index order rather than the order glyphs were
                // added.
                glyphs.Sort((a, b) => a.GlyphIndex.CompareTo(b.GlyphIndex));

                // One counter serves both the Arabic case and the shared-character case, so their
                // private-use codes never collide with each other.
                var pua = 0xe000;

                foreach (var glyph in glyphs)
                {
                    if (glyph.ActualCodePoint >= 0x600 && glyph.ActualCodePoint <= 0x6ff)
                    {
                        glyph.WoffCharCode = (char)pua++;
                        continue;
                    }
                    // Entries added without glyph indices keep their Code, which AddFont set to
                    // the original character.
                    if (glyph.CharCodes.Length == 0)
                    {
                        glyph.WoffCharCode = glyph.Code;
                        continue;
                    }

                    // The first character is kept only if it is also the entry's mapped Code and
                    // no entry with another glyph index starts with that same character.
                    if (glyph.CharCodes.Length > 0 && glyph.CharCodes[0] == glyph.Code 
                        && glyphs.Count(entry => entry.CharCodes.Length > 0 && entry.CharCodes[0] == glyph.CharCodes[0] && entry.GlyphIndex != glyph.GlyphIndex) == 0)
                    {
                        glyph.WoffCharCode = glyph.CharCodes[0];
                        continue;
                    }

                    glyph.WoffCharCode = (char)pua++;
                }
            }

            /// <summary>
            /// Order matters: each entry's Index is its position here, set by AddFont when the
            /// entry is appended.
            /// </summary>
            public List<GlyphEntry> Glyphs { get; } = new List<GlyphEntry>();
            /// <summary>
            /// Keyed by the mapped code point, with the original character or glyph index as the
            /// value. A key can be added only once, and a second add under the same key is reported
            /// by MapCodePoint.
            /// </summary>
            private readonly Dictionary<ushort, ushort> glyphMap = new Dictionary<ushort, ushort>();

            /// <summary>
            /// The first candidate is 0x100, because the LTR scan increments before testing.
            /// </summary>
            private ushort nextFreeLtrCodePoint = 0xff;
            /// <summary>
            /// The RTL scan starts just above the low end of the first private-use range.
            /// </summary>
            private ushort nextFreeRtlCodePoint = Html5FontHelper.UnicodePrivateUseRange[0].Low;

            /// <summary>
            /// Maps each WOFF character code to the glyph index the WOFF font should draw.
            /// WoffCharCode values must be distinct, because ToDictionary throws on a duplicate
            /// key. This is why the map is read only after CalculateWoffCharCodes.
            /// </summary>
            public IDictionary<ushort, ushort> GlyphMap
            {
                get
                {
                    // Entries added by character have glyph index 0, so their real index is looked
                    // up through GDI by WOFF code. The font is opened only when at least one such
                    // entry exists.
                    if (Glyphs.Any(item => item.GlyphIndex == 0))
                    {
                        using var gdiFont = new Drawing.Text.GdiFont(Name, 12, Style, (int)CharSet);
                        return Glyphs.ToDictionary(g => (ushort)g.WoffCharCode, g => GetGlyphIndex(g, gdiFont));
                    }

                    return Glyphs.ToDictionary(g => (ushort)g.WoffCharCode, g => (ushort)g.GlyphIndex);
                }
            }

            /// <summary>
            /// If the GDI lookup fails, the stored index, 0, is kept.
            /// </summary>
            private ushort GetGlyphIndex(GlyphEntry g, Drawing.Text.GdiFont gdiFont)
            {
                if (g.GlyphIndex == 0 && gdiFont.TryGetGlyphIndexFromCharCode(g.WoffCharCode, out var glyphIndex))
                {
                    return glyphIndex;
                }
                return (ushort)g.GlyphIndex;
            }

            public FontItem(string name, uint charSet, FontStyle style, string id, bool? simulateBold = null, bool? simulateItalic = null, object tagData = null)
            {
                Name = name;
                CharSet = charSet;
                Style = style;
                Id = id;
                SimulateBold = simulateBold;
                SimulateItalic = simulateItalic;
                TagData = tagData;
            }

            /// <summary>
            /// Compares the same three fields that AddFont uses to find an existing font. Id, the
            /// simulation flags and TagData do not affect equality.
            /// </summary>
            public override bool Equals(object obj)
            {
                var item = obj as FontItem;

                return item != null && Name == item.Name && Style == item.Style && CharSet == item.CharSet;
            }

            public override int GetHashCode()
            {
                return Name.GetHashCode(StringComparison.Ordinal) ^ Style.GetHashCode() ^ CharSet.GetHashCode();
            }

            public override string ToString()
            {
                return "{Name=" + Name + ",CharSet=" + CharSet.ToString(CultureInfo.CurrentCulture) + ",Style=" + Style.ToString()
                    + ",Id=" + Id + "}";
            }

            /// <summary>
            /// Chooses the code point a new glyph is stored under. Without glyph indices the
            /// character maps to itself. With glyph indices, originalCodePoint carries the glyph
            /// index, and the glyph gets its first character code or a spare code point.
            /// </summary>
            public char MapCodePoint(char originalCodePoint, bool useGlyphIndex, char[] charCodes)
            {
                var mappedCodePoint = originalCodePoint;

                // When charCodes is empty, FirstOrDefault yields '\0' as the base character, and
                // the one-to-one test fails.
                if (useGlyphIndex)
                {
                    var baseCharCode = charCodes.FirstOrDefault();
                    mappedCodePoint = GlyphMappingIsOneToOne(originalCodePoint, charCodes) ? baseCharCode : GetNextFreeCodePoint(baseCharCode);
                }

                // Each mapped code point must stand for exactly one original value. A second
                // mapping to the same code point is rethrown with both conflicting values in the
                // message.
                try
                {
                    glyphMap.Add((ushort)mappedCodePoint, (ushort)originalCodePoint);
                }
                catch (ArgumentException ex)
                {
                    throw new Exception($"Mapped a single code point to multiple glyphs. Font: {Name}. Code Point: {mappedCodePoint}. Glyph 1: {originalCodePoint}. Glyph 2: {glyphMap[(ushort)mappedCodePoint]}.", ex);
                }

                return mappedCodePoint;
            }

            /// <summary>
            /// The character can stand in for the glyph only if it is the glyph's single,
            /// non-surrogate character and is not already mapped to another glyph. Its direction
            /// must also match that of the character GDI reports for the glyph.
            /// </summary>
            bool GlyphMappingIsOneToOne(char glyphIndex, char[] charCodes)
            {
                if (charCodes.Length != 1 || char.IsHighSurrogate(charCodes[0]))
                {
                    // NOTE: Breaks on surrogate pairs within unicode private use
                    return false;
                }

                if (glyphMap.TryGetValue((ushort)charCodes[0], out ushort mappedGlyphIndex) && mappedGlyphIndex != glyphIndex)
                {
                    // This character is being mapped to multiple glyphs. Can't use the character code
                    return false;
                }

                // If GDI cannot find a character for the glyph, the default character is treated
                // as left-to-right.
                bool isDefaultCharacterRtl = false;
                using (var font = new Drawing.Text.GdiFont(Name, 12, Style, (int)CharSet))
                {
                    if (font.TryGetCharFromGlyphIndex((int)glyphIndex, out char defaultCharCode))
                    {
                        isDefaultCharacterRtl = Html5FontHelper.IsCharRtl(defaultCharCode);
                    }
                }

                return isDefaultCharacterRtl == Html5FontHelper.IsCharRtl(charCodes[0]);
            }

            /// <summary>
            /// Reads the Unicode ranges the font already covers so that no spare code point
            /// collides with a real character of the font. A base character inside a private-use
            /// range is served by the RTL scan, and any other by the LTR scan.
            /// </summary>
            char GetNextFreeCodePoint(char originalCodePoint)
            {
                FontRange[] ranges;
                using (var font = new Drawing.Text.GdiFont(Name, 12, Style, (int)CharSet))
                {
                    ranges = gdi32.GetFontUnicodeRanges(font.Handle);
                }

                if (Html5FontHelper.UnicodePrivateUseRange.Any(r => originalCodePoint >= r.Low && originalCodePoint <= r.High))
                {
                    return GetNextFreeRtlCodePoint(ranges);
                }

                return GetNextFreeLtrCodePoint(ranges);
            }

            /// <summary>
            /// The counter belongs to the font item, so each call continues where the last one
            /// stopped and never hands out the same code point twice.
            /// </summary>
            char GetNextFreeLtrCodePoint(FontRange[] ranges)
            {
                while (true)
                {
                    nextFreeLtrCodePoint++;

                    // Private-use code points are left to the RTL scan, so a candidate inside one
                    // jumps just past that range.
                    var inPrivateRange = Html5FontHelper.UnicodePrivateUseRange.FirstOrDefault(r => nextFreeLtrCodePoint >= r.Low && nextFreeLtrCodePoint <= r.High);
                    if (!inPrivateRange.IsEmpty)
                    {
                        nextFreeLtrCodePoint = (ushort)(inPrivateRange.High + 1);
                    }

                    // A code point no covered range contains is free and is returned.
                    var inUseRange = ranges.FirstOrDefault(r => r.Contains(nextFreeLtrCodePoint));
                    if (inUseRange.IsEmpty)
                    {
                        return (char)nextFreeLtrCodePoint;
                    }

                    // The candidate lies in a range the font covers, so the scan continues from
                    // the end of that range.
                    nextFreeLtrCodePoint = (ushort)(inUseRange.High - 1);
                }
            }

            /// <summary>
            /// Unlike the LTR scan, this one stays inside the private-use ranges. When it leaves
            /// one, it moves to the low end of the next range listed after it, and it throws once
            /// no such range remains.
            /// </summary>
            char GetNextFreeRtlCodePoint(FontRange[] ranges)
            {
                while (true)
                {
                    nextFreeRtlCodePoint++;

                    var inPrivateRange = Html5FontHelper.UnicodePrivateUseRange.FirstOrDefault(r => nextFreeRtlCodePoint >= r.Low && nextFreeRtlCodePoint <= r.High);
                    if (inPrivateRange.IsEmpty)
                    {
                        var nextPrivateRange = Html5FontHelper.UnicodePrivateUseRange.FirstOrDefault(r => nextFreeRtlCodePoint < r.Low);
                        nextFreeRtlCodePoint = nextPrivateRange.IsEmpty ? throw new Exception("Not enough free RTL code points to encode all RTL glyphs") : nextPrivateRange.Low;
                    }

                    // As in the LTR scan, private-use code points that the font itself covers are
                    // skipped.
                    var inUseRange = ranges.FirstOrDefault(r => r.Contains(nextFreeRtlCodePoint));
                    if (inUseRange.IsEmpty)
                    {
                        return (char)nextFreeRtlCodePoint;
                    }

                    nextFreeRtlCodePoint = (ushort)(inUseRange.High - 1);
                }
            }
        }

        /// <summary>
        /// Holds the list of font items built up by AddFont and writes them all out in Save.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Nested class hides functionality from external clients")]
        public sealed class Fonts
        {
            /// <summary>
            /// Source of each new font item's Id. It is incremented once for each font created, so
            /// ids follow creation order.
            /// </summary>
            ushort fontIndex = 0;

            /// <summary>
            /// Builds the font description for the whole project. The steps run in a fixed order:
            /// vector fonts first, because that step sets the WOFF codes, then fonts.xml, then the
            /// HTML5-only WOFF data.
            /// </summary>
            [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times")]
            public bwFonts Save(IPlayerService service, bwContent content, PlayerFontEmbedDefinitions playerFonts)
            {
                var bwFonts = new bwFonts
                {
                    FontFactoryUrl = service.ContentFolderName + "/FontFactory.swf"
                };

                // The embed records written for the collected fonts go into this new object, while
                // playerFonts is only read below for its variable fonts.
                var allPlayerFonts = new PlayerFontEmbedDefinitions();

                // Create a font for each entry in 'fonts'
                foreach (var fontItem in fontItems)
                {
                    var vectorFont = WriteVectorFont(allPlayerFonts, fontItem);
                    bwFonts.AddFont(vectorFont);
                }

                // In preview the XML itself is what the content points at; otherwise the content
                // refers to fonts.swf.
                if (service.Previewing)
                {
                    content.FlashFonts = service.ContentFolderName + "/fonts.xml";
                }
                else
                {
                    content.FlashFonts = service.ContentFolderName + "/fonts.swf";
                }

                if (service.Html5)
                {
                    content.IOSFonts = service.Html5FolderName + "/fonts.json";
                }

                //	Write out the fonts XML

                string tempPath;
                // The XML is written straight into the content folder during preview, and to the
                // temp folder otherwise.
                if (service.Previewing)
                {
                    tempPath = Path.Combine(service.ContentFolder, "fonts.xml");
                }
                else
                {
                    tempPath = Path.Combine(service.TempFolder, "fonts.xml");
                }

                // fonts.xml is serialized at this point, so it holds the vector fonts of the font
                // items only. The variable fonts and WOFF data added further down appear only in
                // the returned object.
                using (TextWriter stringWriter = new StreamWriter(tempPath, false, Encoding.UTF8))
                {
                    using (var xmlWriter = new XmlTextWriter(stringWriter))
                    {
                        xmlWriter.Indentation = 1;
                        xmlWriter.IndentChar = '\t';
                        xmlWriter.Formatting = Formatting.None;

                        var serializer = new XmlSerializer(typeof(bwFonts));
                        serializer.Serialize(xmlWriter, bwFonts);
                    }
                }

                if (service.Previewing)
                {
                    service.AddFile(tempPath);
                }

                // Outside preview, iOS output also gets a copy of the temp XML in the content
                // folder, overwriting any earlier copy.
                if (service.iOS && !service.Previewing)
                {
                    var iOSPath = Path.Combine(service.ContentFolder, "fonts.xml");
                    File.Copy(tempPath, iOSPath, true);
                    service.AddFile(iOSPath);
                }

                // Everything below applies only to HTML5 output.
                if (!service.Html5)
                    return bwFonts;


                // Add the variable fonts
                var variableFonts = playerFonts.GetFontDefinitions(PlayerTextType.Variable);
                // Variable fonts have no font item. They enter the font list here under their
                // asset name and are given WOFF data further down.
                foreach (var variableFont in variableFonts)
                {
                    var font = new bwVectorFont(variableFont.AssetName, variableFont.Name);
                    bwFonts.AddFont(font);
                }

                // Write out WOFF files
                var fontsFilePath = Path.Combine(service.Html5Folder, RelativeFontsPath);

                // Removes WOFF output left from earlier runs before this run's fonts are built.
                Zaldaren.IO.DirectoryUtils.TryEmptyDirectory(fontsFilePath);

                // Create a font for each entry in 'fonts'
                foreach (var fontItem in fontItems)
                {
                    // Every font item produced a vector font in the first loop, so a matching one
                    // is expected here.
                    var vectorFont = bwFonts.Fonts.First(p => p.Id == fontItem.Id);

                    // The glyph map pairs each WOFF character code with a glyph index, which is
                    // why this must follow WriteVectorFont.
                    var woff = new Woff(fontItem.Name, fontItem.Style, (int)fontItem.CharSet, fontItem.GlyphMap,
                        null, fontItem.SimulateBold, fontItem.SimulateItalic, fontItem.TagData as Drawing.DirectWrite.DirectWriteFontData);

                    var woffBytes = woff.GetBytes();
                    // A font for which no WOFF bytes are produced is skipped. Its vector font
                    // keeps no WOFF data and its default flags.
                    if (woffBytes == null) continue;

                    vectorFont.WoffFileData = "data:application/font-woff;base64," + Convert.ToBase64String(woffBytes);
                    vectorFont.SimulateBold = woff.IsBoldSimulated;
                    vectorFont.SimulateItalic = woff.IsItalicSimulated;

                    vectorFont.IsBoldVariant = fontItem.Style.HasFlag(FontStyle.Bold);
                    vectorFont.IsItalicVariant = fontItem.Style.HasFlag(FontStyle.Italic);
                }

                foreach (var variableFont in variableFonts)
                {
                    // Variable fonts were added under their asset name, so they are looked up by
                    // that name with an ordinal comparison.
                    var font = bwFonts.Fonts.First(p => p.FontName.Equals(variableFont.AssetName, StringComparison.Ordinal));

                    // A character set of 0 is passed, and the glyphs come from the keys of the
                    // font's text map plus its extra glyphs, not from a glyph-index map.
                    var woff = new Woff(variableFont.Name, variableFont.FontStyle, 0, variableFont.Text.Keys, variableFont.ExtraGlyphs);
                    var woffBytes = woff.GetBytes();
                    if (woffBytes == null) continue;

                    font.WoffFileData = "data:application/font-woff;base64," + Convert.ToBase64String(woffBytes);
                    font.SimulateBold = woff.IsBoldSimulated;
                    font.SimulateItalic = woff.IsItalicSimulated;

                    font.IsBoldVariant = variableFont.FontStyle.HasFlag(FontStyle.Bold);
                    font.IsItalicVariant = variableFont.FontStyle.HasFlag(FontStyle.Italic);

                    // Only variable fonts with WOFF data are also listed in the content's own font
                    // list, under the asset name.
                    var frameFont = new bwFont
                    {
                        Name = font.FontName
                    };
                    content.Fonts.Add(frameFont);
                }

                return bwFonts;
            }

            /// <returns> Returns all GlyphEntries for the rendered text (including duplicate glyphs for font) </returns>
            public List<GlyphEntry> AddFont(FontDescriptor fontDescriptor)
            {
                //	Check if Font exists within our list
                var fontItem = fontItems.Find(font => font.Name == fontDescriptor.FontName
                                                      && font.Style == fontDescriptor.FontStyle
                                                      && font.CharSet == fontDescriptor.CharSet);

                //	If font doesn't exist, create a new one
                if (fontItem == null)
                {
                    // A font is created only when no font item has the same name, style and
                    // character set. Its id comes from the running index formatted by UBase10ToN,
                    // and the simulation and tag data of this first descriptor are kept.
                    fontItem = new FontItem(fontDescriptor.FontName, fontDescriptor.CharSet, fontDescriptor.FontStyle,
                        CommonUtils.UBase10ToN(fontIndex++, 2), fontDescriptor.SimulateBold, fontDescriptor.SimulateItalic, fontDescriptor.TagData);
                    fontItems.Add(fontItem);
                }

                // One entry per code point of the descriptor, in order, duplicates included,
                // unlike the deduplicated fontItem.Glyphs.
                var text = new List<GlyphEntry>();

                // Indexes Advances, YOffsets and ActualCodePoints, which must have at least as
                // many elements as CodePoints.
                var charIndex = 0;

                //	Iterate through the string and add each character
                foreach (var codePoints in fontDescriptor.CodePoints)
                {
                    // With UseGlyphIndex the key is a glyph index stored as a char, and the value
                    // holds the characters that glyph renders.
                    var codePoint = codePoints.Key;
                    var charCodes = codePoints.Value;

                    // Should we merge glyphs with the same code point together
                    //  (they may have different styling op codes)
                    // e.g. Arial Bold merging {u0041,dadd} and {u0041,dadd,dbdadd}
                    var glyphEntry = fontDescriptor.UseGlyphIndex ? 
                        fontItem.Glyphs.Find(glyph => glyph.GlyphIndex == codePoint) : 
                        fontItem.Glyphs.Find(glyph => glyph.Code == codePoint && glyph.GlyphIndex == 0);

                    //	Add the character if it doesn't already exist
                    if (glyphEntry == null)
                    {
                        // A new glyph takes the next position in Glyphs as its Index, and its Code
                        // is the mapped code point, which may be a private-use character.
                        var mappedCodePoint = fontItem.MapCodePoint(codePoint, fontDescriptor.UseGlyphIndex, charCodes);
                        glyphEntry = new GlyphEntry(mappedCodePoint, charCodes, 0, fontItem.Glyphs.Count, fontDescriptor.UseGlyphIndex ? codePoint : 0, 0, fontDescriptor.UseGlyphIndex ? fontDescriptor.ActualCodePoints[charIndex] : '\0');
                        fontItem.Glyphs.Add(glyphEntry);
                    }

                    // The font's Code, Index and GlyphIndex are reused, so repeated characters
                    // share one font glyph but keep their own advance and offset. For "AA" without
                    // glyph indices, both returned entries have Index 0, and only one glyph was
                    // added to the font.
                    text.Add(new GlyphEntry(glyphEntry.Code, charCodes, fontDescriptor.Advances[charIndex], glyphEntry.Index, glyphEntry.GlyphIndex, fontDescriptor.YOffsets[charIndex], fontDescriptor.UseGlyphIndex ? fontDescriptor.ActualCodePoints[charIndex] : '\0'));
                    charIndex++;
                }

                return text;
            }

            public string GetFontIdByName(string vectorFontName)
            {
                // The asset name gets a new unique key on every call, so only the prefix before
                // the appended space is compared.
                var font = fontItems.Find(fi => GetVectorFontAssetName(fi).StartsWith(vectorFontName + " ", StringComparison.Ordinal));

                return font.Id;
            }

            /// <summary>
            /// Holds each font item in the order AddFont created it, and Save writes the fonts in
            /// that order.
            /// </summary>
            private readonly List<FontItem> fontItems = new List<FontItem>();
        }
    }
}
