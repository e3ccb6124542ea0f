/*
 * Builds font tag objects from system fonts for the characters that text or markup needs, and
 * caches them per instance. A shared static table maps each CharacterRange to an inclusive span of
 * code units, and the lookups classify characters against it; a character that matches no span is
 * treated as BasicLatin. One entry point parses HTML-like markup and tracks face, bold and italic
 * for each text node, and another takes text or a character-to-pair map directly. Both reach
 * AddFontDefinition, which either embeds whole ranges or adds only the glyphs needed to one font.
 * Fonts come from GetCachedDefineFont, which numbers new ones from CharacterID and reads their
 * metrics from a GDI font; ClearFontDefinitions empties the cache but lets CharacterID keep
 * counting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Linq;
using System.Text;
using System.Xml;
using Zaldaren.AxInterop.ShockwaveFlashObjects.SwfSource.Tags.Fonts;
using Zaldaren.SwfSource.Tags.Fonts;
using Zaldaren.Drawing.Text;

namespace Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen
{
    public sealed class FontGenerator : IFontGenerator
    {
        /// <summary>
        /// Range table over a non-generic DictionaryBase keyed by CharacterRange. The indexer
        /// returns null for a range with no entry, and both Add overloads throw ArgumentException
        /// when the range is already present.
        /// </summary>
        public sealed class RangeDefinitionTable : DictionaryBase
        {
            public RangeDefinition this[CharacterRange c]
            {
                get
                {
                    return
                    Dictionary[c] as RangeDefinition;
                }
                set
                {
                    Dictionary[c] = value;
                }
            }
            public IEnumerable Keys
            {
                get
                {
                    return
                    Dictionary.Keys;
                }
            }
            /// <summary>
            /// Enumeration order comes from the underlying hashtable, not from the order of the Add
            /// calls, and the lookups below depend on this order.
            /// </summary>
            public IEnumerable Values
            {
                get
                {
                    return
                    Dictionary.Values;
                }
            }
            public void Add(CharacterRange r, int min, int max)
            {
                // The int bounds are cast to char, which keeps only their low 16 bits; every bound
                // in the static table fits.
                Dictionary.Add(r, new RangeDefinition(r, (char)min, (char)max));
            }
            public void Add(RangeDefinition d)
            {
                Dictionary.Add(d.Range, d);
            }
        }
        /// <summary>
        /// Inclusive span of UTF-16 code units for one range; Min and Max both belong to the span.
        /// </summary>
        public sealed class RangeDefinition
        {
            public CharacterRange Range;
            public char Min;
            public char Max;
            public RangeDefinition() { }
            public RangeDefinition(CharacterRange r, char min, char max)
            {
                Range = r;
                Min = min;
                Max = max;
            }
            /// <summary>
            /// Both ends count: with Min 0x0370 and Max 0x03FF, both 0x0370 and 0x03FF are in
            /// range, while 0x0400 is not.
            /// </summary>
            public bool IsInRange(char c)
            {
                return c <= Max && c >= Min;
            }
            /// <summary>
            /// Lists every code unit of the span in order, so Min 'A' and Max 'C' give "ABC", and
            /// the Specials span yields 16 characters.
            /// </summary>
            public override string ToString()
            {
                StringBuilder s = new StringBuilder();
                // The count is Max - Min + 1 so that Max itself is included.
                var range = System.Linq.Enumerable.Range(Min, Max - Min + 1);
                foreach (int i in range) s.Append((char)i);
                return s.ToString();
            }
        }
        /// <summary>
        /// Shared by all instances and filled once by the static constructor; no method writes to
        /// it afterwards.
        /// </summary>
        private static readonly RangeDefinitionTable rangeDefinitions;
        static FontGenerator()
        {
            // Each Add uses a distinct range key, and a repeated key would throw and fail type
            // initialization. The spans leave gaps, such as U+07C0 through U+08FF, so characters
            // there match no definition.
            rangeDefinitions = new RangeDefinitionTable();
            rangeDefinitions.Add(CharacterRange.BasicLatin, 0x0000, 0x007f);
            rangeDefinitions.Add(CharacterRange.LatinSupplement, 0x0080, 0x00ff);
            rangeDefinitions.Add(CharacterRange.LatinExtendedA, 0x0100, 0x017f);
            rangeDefinitions.Add(CharacterRange.LatinExtendedB, 0x0180, 0x024f);
            rangeDefinitions.Add(CharacterRange.IpaExtensions, 0x0250, 0x02AF);
            rangeDefinitions.Add(CharacterRange.SpacingModifier, 0x02B0, 0x02FF);
            rangeDefinitions.Add(CharacterRange.CombiningDiacritical, 0x0300, 0x036F);
            rangeDefinitions.Add(CharacterRange.Greek, 0x0370, 0x03FF);
            rangeDefinitions.Add(CharacterRange.Cyrillic, 0x0400, 0x04FF);
            rangeDefinitions.Add(CharacterRange.CurillicSupplement, 0x0500, 0x052F);
            rangeDefinitions.Add(CharacterRange.Armenian, 0x0530, 0x0598);
            rangeDefinitions.Add(CharacterRange.Hebrew, 0x0590, 0x05FF);
            rangeDefinitions.Add(CharacterRange.Arabic, 0x0600, 0x06FF);
            rangeDefinitions.Add(CharacterRange.Syriac, 0x0700, 0x074F);
            rangeDefinitions.Add(CharacterRange.ArabicSupplement, 0x0750, 0x077F);
            rangeDefinitions.Add(CharacterRange.Thaana, 0x0780, 0x07BF);
            rangeDefinitions.Add(CharacterRange.Devanagari, 0x0900, 0x097f);
            rangeDefinitions.Add(CharacterRange.Bengali, 0x0980, 0x09FF);
            rangeDefinitions.Add(CharacterRange.Gurmukhi, 0x0A00, 0x0A7F);
            rangeDefinitions.Add(CharacterRange.Gujarati, 0x0A80, 0x0AFF);
            rangeDefinitions.Add(CharacterRange.Oriya, 0x0B00, 0x0B7F);
            rangeDefinitions.Add(CharacterRange.Tamil, 0x0B80, 0x0BFF);
            rangeDefinitions.Add(CharacterRange.Telugu, 0x0C00, 0x0C7F);
            rangeDefinitions.Add(CharacterRange.Kannada, 0x0C80, 0x0CFF);
            rangeDefinitions.Add(CharacterRange.Malayalam, 0x0D00, 0x0D7F);
            rangeDefinitions.Add(CharacterRange.Sinhala, 0x0D80, 0x0DFF);
            rangeDefinitions.Add(CharacterRange.Thai, 0x0E00, 0x0E7F);
            rangeDefinitions.Add(CharacterRange.Lao, 0x0E80, 0x0EFF);
            rangeDefinitions.Add(CharacterRange.Tibetan, 0x0F00, 0x0FFF);
            rangeDefinitions.Add(CharacterRange.Myanmar, 0x1000, 0x109F);
            rangeDefinitions.Add(CharacterRange.Georgian, 0x10A0, 0x10FF);
            rangeDefinitions.Add(CharacterRange.HangulJamo, 0x1100, 0x11FF);
            rangeDefinitions.Add(CharacterRange.Etheopic, 0x1200, 0x137F);
            rangeDefinitions.Add(CharacterRange.EtheopicSuppliment, 0x1380, 0x139F);
            rangeDefinitions.Add(CharacterRange.Cherokee, 0x13A0, 0x13FF);
            rangeDefinitions.Add(CharacterRange.UnifiedCanadianAboriginalSyllabics, 0x1400, 0x167F);
            rangeDefinitions.Add(CharacterRange.Ogham, 0x1680, 0x169F);
            rangeDefinitions.Add(CharacterRange.Runic, 0x16A0, 0x16FF);
            rangeDefinitions.Add(CharacterRange.Tagalog, 0x1700, 0x171F);
            rangeDefinitions.Add(CharacterRange.Hanunoo, 0x1720, 0x173F);
            rangeDefinitions.Add(CharacterRange.Buhid, 0x1740, 0x175F);
            rangeDefinitions.Add(CharacterRange.Tagbanwah, 0x1760, 0x177F);
            rangeDefinitions.Add(CharacterRange.Khmer, 0x1780, 0x17FF);
            rangeDefinitions.Add(CharacterRange.Mongolian, 0x1800, 0x18AF);
            rangeDefinitions.Add(CharacterRange.Limbu, 0x1900, 0x194f);
            rangeDefinitions.Add(CharacterRange.TaiLe, 0x1950, 0x197f);
            rangeDefinitions.Add(CharacterRange.NewTaiLe, 0x1980, 0x19df);
            rangeDefinitions.Add(CharacterRange.KhmerSymbols, 0x19E0, 0x19ff);
            rangeDefinitions.Add(CharacterRange.Buginese, 0x1a00, 0x1a1f);
            rangeDefinitions.Add(CharacterRange.PhoneticExtensions, 0x1d00, 0x1d7f);
            rangeDefinitions.Add(CharacterRange.PhoneticExtensionsSupplement, 0x1d80, 0x1dbf);
            rangeDefinitions.Add(CharacterRange.CombiningDiacriticalMarksSupplement, 0x1dc0, 0x1dff);
            rangeDefinitions.Add(CharacterRange.LatinExtendedAdditional, 0x1e00, 0x1eff);
            rangeDefinitions.Add(CharacterRange.GreekExtended, 0x1f00, 0x1fff);
            rangeDefinitions.Add(CharacterRange.GeneralPunctuation, 0x2000, 0x206f);
            rangeDefinitions.Add(CharacterRange.SuperscriptsAndSubscripts, 0x2070, 0x209f);
            rangeDefinitions.Add(CharacterRange.CurrencySymbols, 0x20a0, 0x20cf);
            rangeDefinitions.Add(CharacterRange.CombiningDiacriticalMarksForSymbols, 0x20d0, 0x20ff);
            rangeDefinitions.Add(CharacterRange.LetterlikeSymbols, 0x2100, 0x214f);
            rangeDefinitions.Add(CharacterRange.NumberForms, 0x2150, 0x218f);
            rangeDefinitions.Add(CharacterRange.Arrows, 0x2190, 0x21ff);
            rangeDefinitions.Add(CharacterRange.MathematicalOperators, 0x2200, 0x22ff);
            rangeDefinitions.Add(CharacterRange.MiscTechnical, 0x2300, 0x23ff);
            rangeDefinitions.Add(CharacterRange.ControlPictures, 0x2400, 0x243f);
            rangeDefinitions.Add(CharacterRange.OpticalCharacterRecognition, 0x2440, 0x245f);
            rangeDefinitions.Add(CharacterRange.EnclosedAlphanumerics, 0x2460, 0x24ff);
            rangeDefinitions.Add(CharacterRange.BoxDrawing, 0x2500, 0x257f);
            rangeDefinitions.Add(CharacterRange.BlockElements, 0x2580, 0x259f);
            rangeDefinitions.Add(CharacterRange.GeometricShapes, 0x25a0, 0x25ff);
            rangeDefinitions.Add(CharacterRange.MiscSymbols, 0x2600, 0x26ff);
            rangeDefinitions.Add(CharacterRange.Dingbats, 0x2700, 0x27bf);
            rangeDefinitions.Add(CharacterRange.MiscMathematicalSymbols, 0x27c0, 0x27ef);
            rangeDefinitions.Add(CharacterRange.SupplementalArrowsA, 0x27f0, 0x27ff);
            rangeDefinitions.Add(CharacterRange.BraillePatterns, 0x2800, 0x28ff);
            rangeDefinitions.Add(CharacterRange.SupplementalArrowsB, 0x2900, 0x297f);
            rangeDefinitions.Add(CharacterRange.MiscMathematicalSymbolsB, 0x2980, 0x29ff);
            rangeDefinitions.Add(CharacterRange.SupplementalMathematicalOperators, 0x2a00, 0x2aff);
            rangeDefinitions.Add(CharacterRange.MiscSymbolsAndArrows, 0x2b00, 0x2bff);
            rangeDefinitions.Add(CharacterRange.Glacolitic, 0x2c00, 0x2c5f);
            rangeDefinitions.Add(CharacterRange.Coptic, 0x2c80, 0x2cff);
            rangeDefinitions.Add(CharacterRange.GeorgianSuppliment, 0x2d00, 0x2d2f);
            rangeDefinitions.Add(CharacterRange.Tifinagh, 0x2d30, 0x2d7f);
            rangeDefinitions.Add(CharacterRange.EtheopicExtended, 0x2d80, 0x2ddf);
            rangeDefinitions.Add(CharacterRange.SupplementalPunctuation, 0x2e00, 0x2e7f);
            rangeDefinitions.Add(CharacterRange.CjkRadicalsSupplement, 0x2e80, 0x2eff);
            rangeDefinitions.Add(CharacterRange.KangXiRadicals, 0x2f00, 0x2fdf);
            rangeDefinitions.Add(CharacterRange.IdeographicDescriptionCharacters, 0x2ff0, 0x2fff);
            rangeDefinitions.Add(CharacterRange.CjkSymbolsAndPunctuation, 0x3000, 0x303f);
            rangeDefinitions.Add(CharacterRange.Hiragana, 0x3040, 0x309F);
            rangeDefinitions.Add(CharacterRange.Katakana, 0x30A0, 0x30FF);
            rangeDefinitions.Add(CharacterRange.BopoMofo, 0x3100, 0x312F);
            rangeDefinitions.Add(CharacterRange.HangulCompatibilityJamo, 0x3130, 0x318F);
            rangeDefinitions.Add(CharacterRange.Kanbun, 0x3190, 0x319F);
            rangeDefinitions.Add(CharacterRange.BopoMofoExtended, 0x31a0, 0x31bf);
            rangeDefinitions.Add(CharacterRange.CjkStrokes, 0x31c0, 0x31ef);
            rangeDefinitions.Add(CharacterRange.KatakanaPhoneticExtensions, 0x31f0, 0x31ff);
            rangeDefinitions.Add(CharacterRange.EnclosedCjkLettersAndMonths, 0x3200, 0x32ff);
            rangeDefinitions.Add(CharacterRange.CjkCompatibility, 0x3300, 0x33ff);
            rangeDefinitions.Add(CharacterRange.CjkUnifiedIdeographsExtensionA, 0x3400, 0x4DB5);
            rangeDefinitions.Add(CharacterRange.CjkUnifiedIdeographs, 0x4E00, 0x9FBB);
            rangeDefinitions.Add(CharacterRange.YijingHexagramSymbols, 0x4dc0, 0x4dff);
            rangeDefinitions.Add(CharacterRange.YiSyllables, 0xa000, 0xa48f);
            rangeDefinitions.Add(CharacterRange.YiRadicals, 0xa490, 0xa4cf);
            rangeDefinitions.Add(CharacterRange.ModifierToneLetters, 0xa700, 0xa71f);
            rangeDefinitions.Add(CharacterRange.SylotiNagri, 0xa800, 0xa82f);
            rangeDefinitions.Add(CharacterRange.HangulSyllables, 0xAC00, 0xD7A3);
            rangeDefinitions.Add(CharacterRange.PrivateUseArea, 0xE000, 0xF8FF);
            rangeDefinitions.Add(CharacterRange.CjkCompatibilityIdeographs, 0xF900, 0xFAFF);
            rangeDefinitions.Add(CharacterRange.AlphabeticPresentationForms, 0xFB00, 0xFB4F);
            rangeDefinitions.Add(CharacterRange.ArabicPresentationFormsA, 0xFb50, 0xFDFF);
            rangeDefinitions.Add(CharacterRange.VarationSelectors, 0xFE00, 0xFE0F);
            rangeDefinitions.Add(CharacterRange.VerticalForms, 0xFE10, 0xFE1f);
            rangeDefinitions.Add(CharacterRange.CombiningHalfMarks, 0xFE20, 0xFE2F);
            rangeDefinitions.Add(CharacterRange.CjkCompatibilityForms, 0xFE30, 0xFE4F);
            rangeDefinitions.Add(CharacterRange.SmallFormVariants, 0xFE50, 0xFE6F);
            rangeDefinitions.Add(CharacterRange.ArabicPresentationFormsB, 0xFE70, 0xFEFF);
            rangeDefinitions.Add(CharacterRange.HalfwidthAndFullWidthForms, 0xFF00, 0xFFEF);
            rangeDefinitions.Add(CharacterRange.Specials, 0xFFF0, 0xFFFF);
            // This one-code-point span, 0xFEFF, also lies inside the ArabicPresentationFormsB
            // span, so that character matches two definitions.
            rangeDefinitions.Add(CharacterRange.SpecialsXtra, 0xfeff, 0xfeff);
        }
        /// <summary>
        /// Returns every character of the range's span in order. The range must have a table entry,
        /// because the indexer returns null otherwise and the ToString call then throws.
        /// </summary>
        public static string GetCharacterRangeAsString(CharacterRange range)
        {
            return rangeDefinitions[range].ToString();
        }
        /// <summary>
        /// Instance method over the static table that returns true when any definition's span holds
        /// c. For example, U+0800 lies after Thaana's 0x07BF and before Devanagari's 0x0900, so it
        /// returns false.
        /// </summary>
        public bool IsCharacterInRange(char c)
        {
            return System.Linq.Enumerable.Any(System.Linq.Enumerable.Cast<RangeDefinition>(rangeDefinitions.Values), rd => rd.IsInRange(c));
        }
        /// <summary>
        /// Scans linearly and returns the first definition whose span holds c, in hashtable
        /// enumeration order, so a character inside two spans gets whichever one the table yields
        /// first. A character in no span is reported as BasicLatin, so U+0800 is grouped with ASCII
        /// text.
        /// </summary>
        private static CharacterRange GetCharacterRange(char c)
        {
            foreach (RangeDefinition r in rangeDefinitions.Values)
            {
                if (r.IsInRange(c)) return r.Range;
            }
            return CharacterRange.BasicLatin;
        }
        /// <summary>
        /// Walks s once and cuts a new segment whenever a character's range differs from the
        /// current run's range. Strings and the returned list are appended together at each site,
        /// so strings[i] always pairs with ranges[i]. An empty s gives two empty results, and a
        /// null s throws on s.Length.
        /// </summary>
        private static IList<CharacterRange> GetCharacterRanges(string s, out string[] strings)
        {
            List<string> sList = new List<string>();
            List<CharacterRange> ret = new List<CharacterRange>();
            CharacterRange current = CharacterRange.None;
            int start = 0;
            for (int i = 0; i < s.Length; i++)
            {
                CharacterRange r = GetCharacterRange(s[i]);
                // The run's range is seeded from the first character, so index 0 never causes a
                // split.
                if (i == 0) current = r;
                // The last index must close the open run; for a one-character string, index 0 is
                // also the last index and yields one segment.
                if (i == s.Length - 1)
                {
                    // When the last character's range differs, the pending run is emitted first
                    // under the old range, and start moves to the last index.
                    if (current != r && i > 0)
                    {
                        sList.Add(s.Substring(start, i - start + 1));
                        ret.Add(current);
                        start = i;
                    }
                    // Start never exceeds i, so this always emits a final segment tagged with the
                    // last character's range r.
                    if (start <= i)
                    {
                        sList.Add(s.Substring(start, i - start + 1));
                        ret.Add(r);
                    }
                }
                else
                {
                    // On a range change, the segment from start up to and including index i is
                    // emitted under the old range, and index i then starts the next run.
                    if (current != r && i > 0)
                    {
                        sList.Add(s.Substring(start, i - start + 1));
                        ret.Add(current);
                        start = i;
                        current = r;
                    }
                }
            }
            strings = sList.ToArray();
            return ret;
        }
        /// <summary>
        /// Returns the distinct ranges in order of first appearance, one entry per range; null or
        /// empty input gives an empty list. For example, "aαb" gives BasicLatin then Greek, because
        /// the second BasicLatin character is already listed.
        /// </summary>
        public static IList<CharacterRange> GetCharacterRanges(string s)
        {
            List<CharacterRange> ret = new List<CharacterRange>();
            if (!string.IsNullOrEmpty(s))
            {
                foreach (char c in s)
                {
                    CharacterRange r = GetCharacterRange(c);
                    if (!ret.Contains(r)) ret.Add(r);
                }
            }
            return
            ret;
        }
        /// <summary>
        /// Returns true as soon as one character of text lies in the range's span. Null or empty
        /// text, or a range without a definition, gives false.
        /// </summary>
        public static bool ContainsCharacterRange(CharacterRange characterRange, string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                RangeDefinition r = rangeDefinitions[characterRange];
                if (r != null)
                {
                    foreach (char c in text)
                    {
                        if (r.IsInRange(c)) return true;
                    }
                }
            }
            return
            false;
        }
        /// <summary>
        /// Wraps the markup in one root element so that fragments with several top-level nodes
        /// parse; LoadXml throws XmlException when the result is not well-formed, so markup such as
        /// an unclosed br tag fails. Face starts as Arial, and a font element with a face attribute
        /// replaces it for all later text, including text after the closing tag. The b and i tags
        /// turn their flag on at the start tag and off at the end tag. Each text node yields fonts
        /// under the current face and style, so the same cached font can appear once per text node.
        /// </summary>
        public IList<DefineFont> AddFontDefinitions(string html, bool embedFullRanges, FontGeneratorProgressEventHandler progressHandler)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml("<html>" + html + "</html>");
            XmlReader reader = new XmlNodeReader(document);
            string face = "Arial";
            bool bold = false;
            bool italic = false;
            List<DefineFont> l = new List<DefineFont>();
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element || reader.NodeType == XmlNodeType.EndElement)
                {
                    if (reader.Name != null && reader.Name == "font" && reader.NodeType == XmlNodeType.Element)
                    {
                        // MoveToAttribute leaves the reader on the attribute node, so the name
                        // checks below see the attribute's name, and the next Read continues from
                        // there.
                        if (reader.MoveToAttribute("face")) face = reader.Value;
                    }
                    if (reader.Name == "b") bold = reader.NodeType == XmlNodeType.Element;
                    if (reader.Name == "i") italic = reader.NodeType == XmlNodeType.Element;
                }
                else if (reader.NodeType == XmlNodeType.Text)
                {
                    // Casting 0 to FontStyle lets the two ternaries combine as flags, so bold
                    // italic text gets both bits.
                    l.AddRange(this.AddFontDefinition(face, (bold ? FontStyle.Bold : 0) | (italic ? FontStyle.Italic : 0), reader.Value, embedFullRanges, progressHandler));
                }
            }
            return l;
        }
        /// <summary>
        /// With CharacterRange.None, the cache key and font name carry no range suffix, so one font
        /// serves every character for that asset and style.
        /// </summary>
        private DefineFont GetCachedDefineFont(string fontName, FontStyle s, string assetName = null)
        {
            return GetCachedDefineFont(fontName, s, CharacterRange.None, assetName);
        }
        /// <summary>
        /// Builds a new dictionary and new char arrays on each get, mapping each cached definition
        /// to its glyph-table keys; changing the result leaves the cache untouched.
        /// </summary>
        public IDictionary<FontDefinition, IList<char>> FontDefinitions
        {
            get
            {
                IDictionary<FontDefinition, IList<char>> d = new Dictionary<FontDefinition, IList<char>>();
                foreach (KeyValuePair<FontDefinition, DefineFont3> kvp in cachedFontDefinitions)
                {
                    char[] chars = new char[kvp.Value.GlyphTable.Count];
                    kvp.Value.GlyphTable.Keys.CopyTo(chars, 0);
                    d[kvp.Key] = chars;
                }
                return d;
            }
        }
        /// <summary>
        /// Fonts are cached per asset name, style and range. A
        /// miss creates a font, assigns it the next CharacterID and stores it.
        /// </summary>
        private DefineFont3 GetCachedDefineFont(string fontName, FontStyle s, CharacterRange c, string assetName = null)
        {
            // A null assetName falls back to fontName. The match scans the keys linearly and
            // compares only AssetName and Style, so two native font names given the same asset
            // name share one font. With asset Arial and range Greek, the key compared is
            // Arial_Greek.
            assetName = assetName ?? fontName;
            foreach (FontDefinition d in cachedFontDefinitions.Keys)
            {
                if (d.AssetName == (c != CharacterRange.None ? assetName + "_" + c.ToString() : assetName) && d.Style == s)
                {
                    return cachedFontDefinitions[d];
                }
            }
            FontDefinition fd = new FontDefinition();
            fd.CharacterRange = c;
            fd.FontName = assetName;
            fd.AssetName = assetName;
            fd.Style = s;
            // FontName takes the asset name, not the native font name, and both names gain the
            // range suffix; the native name goes into NativeFontName on the tag.
            if (c != CharacterRange.None)
            {
                fd.FontName = fd.FontName + "_" + c.ToString();
                fd.AssetName = fd.AssetName + "_" + c.ToString();
            }
            DefineFont3 f = new DefineFont3();
            // Post-increment: with CharacterID at 5, this font gets 5 and the next new font gets
            // 6; in the default unchecked context, 65535 wraps to 0.
            f.CharacterID = CharacterID++;
            f.Bold = ((s & FontStyle.Bold) != 0);
            f.Italic = ((s & FontStyle.Italic) != 0);
            f.Name = assetName;
            // LanguageCode is fixed at Latin whatever the range.
            f.LanguageCode = LanguageCode.Latin;
            f.Encoding = FontEncoding.Unicode;
            f.NativeFontName = fontName;
            // The GDI font is needed only while kerning and metrics are read, and the using block
            // disposes it before the tag is cached.
            using (GdiFont n = CreateFont(fontName, s))
            {
                FontUtility.FillKerning(f, n, true);

                int d1 = n.GetEmHeight(n.Style);
                n.GetEmSquareMetrics(n.Style, out int a, out int dM, out int lM);

                f.UseLayout = true;
                // Design-unit metrics are scaled to a 1024-unit em and then multiplied by 20. For
                // example, em height 2048 and ascent 1854 give 1854 / 2048 * 1024 * 20 = 18540;
                // the cast to short truncates toward zero.
                f.Ascent = (short)(a / (double)d1 * 1024 * 20);
                f.Descent = (short)(dM / (double)d1 * 1024 * 20);
                f.Leading = (short)(lM / (double)d1 * 1024 * 20);
            }
            // Because the tag is stored before it is returned, later calls with the same asset
            // name, range and style reuse this object, and glyphs added to it accumulate.
            cachedFontDefinitions[fd] = f;
            return cachedFontDefinitions[fd];
        }
        private static GdiFont CreateFont(string fontName, FontStyle style)
        {
            // Only the Bold and Italic flags carry over to the GDI style, and any other flags in
            // style are dropped; the font is always built at size 800.
            System.Drawing.FontStyle gStyle =
            ((style & FontStyle.Bold) == FontStyle.Bold ? System.Drawing.FontStyle.Bold : 0) |
            ((style & FontStyle.Italic) == FontStyle.Italic ? System.Drawing.FontStyle.Italic : 0);
            return new GdiFont(fontName, 800f, gStyle);
        }

        /// <summary>
        /// Per-instance cache; entries persist across calls until ClearFontDefinitions.
        /// </summary>
        private readonly IDictionary<FontDefinition, DefineFont3> cachedFontDefinitions = new Dictionary<FontDefinition, DefineFont3>();

        /// <summary>
        /// AddFontDefinition uses this to decide whether to fall back to Fonts.DefaultFont.
        /// </summary>
        public static bool IsInstalled(string fontFamily)
        {
            return Fonts.IsInstalled(fontFamily);
        }
        /// <summary>
        /// Every character becomes a key with no substitution pair. A character that appears
        /// more than once is taken once, and null text throws.
        /// </summary>
        public IList<DefineFont> AddFontDefinition(string fontName, FontStyle style, string text, bool embedFullRanges, FontGeneratorProgressEventHandler progressHandler, string assetName = null)
        {
            // Distinct removes repeats before ToDictionary, which would otherwise throw on a
            // duplicate key. The char.MinValue pair makes Item1 zero, which the overload below
            // treats as a plain glyph.
            Dictionary<char, Tuple<char, char>> characters = text.Distinct().ToDictionary(c => c, _ => new Tuple<char, char>(char.MinValue, char.MinValue));
            return this.AddFontDefinition(fontName, style, characters, embedFullRanges, progressHandler, assetName);
        }
        /// <summary>
        /// Entries are split on Item1: zero marks a plain glyph grouped by range, and nonzero marks
        /// a pair passed to FontUtility.AddGlyph. The pair entries are added only in the else
        /// branch; the full-range branch builds fonts from ranges alone.
        /// </summary>
        public IList<DefineFont> AddFontDefinition(string fontName, FontStyle style, Dictionary<char, Tuple<char, char>> text, bool embedFullRanges, FontGeneratorProgressEventHandler progressHandler, string assetName = null)
        {
            // Where is lazy, so this sequence is evaluated only when AddFontGlyphs enumerates it,
            // after the plain glyphs are in.
            IEnumerable<KeyValuePair<char, Tuple<char, char>>> invalidGlyphs =
                text.Where(kvp => kvp.Value.Item1 != 0);
            // The plain characters are joined into one string in dictionary enumeration order and
            // cut into range segments; ranges and strings have equal length.
            IList<CharacterRange> ranges = GetCharacterRanges(new string(text.Where(kvp => kvp.Value.Item1 == 0).Select(kvp => kvp.Key).ToArray()), out string[] strings);
            // A font that is not installed is replaced by Fonts.DefaultFont before any tag is
            // built. NativeFontName then follows the replacement, and so does the asset name when
            // none is given.
            if (!IsInstalled(fontName))
            {
                fontName = Fonts.DefaultFont;
            }
            List<DefineFont> ret = new List<DefineFont>();
            // Builds one font per segment, each filled with its range's whole span, and assetName
            // is not passed on. A range that recurs among the segments returns the same cached
            // font, so ret can hold it twice. Progress counts segments, with Position going from 0
            // to Length - 1 and Max set to Length.
            if (embedFullRanges)
            {
                for (int i = 0; i < strings.Length; i++)
                {
                    if (progressHandler != null)
                    {
                        FontGeneratorProgressEventArgs args = new FontGeneratorProgressEventArgs();
                        args.Message = "Adding " + fontName + " glyphs";
                        args.Min = 0;
                        args.Max = strings.Length;
                        args.Position = i;
                        progressHandler(this, args);
                    }
                    // Passes no handler, so only the per-segment progress above is reported.
                    ret.Add(AddFontDefinition(fontName, style, ranges[i], null));
                }
            }
            else
            {
                // Uses a single font without a range suffix, and glyphs go into the cached object,
                // so repeated calls for the same asset and style extend one font.
                DefineFont f = GetCachedDefineFont(fontName, style, assetName);
                using (GdiFont nativeFont = CreateFont(fontName, style))
                {
                    for (int i = 0; i < strings.Length; i++)
                    {
                        if (progressHandler != null)
                        {
                            FontGeneratorProgressEventArgs args = new FontGeneratorProgressEventArgs();
                            args.Message = "Adding " + fontName + " glyphs";
                            args.Min = 0;
                            args.Max = strings.Length;
                            args.Position = i;
                            progressHandler(this, args);
                        }
                        string s = strings[i];
                        foreach (char c in s)
                        {
                            // A null entry means the glyph is absent; characters already present,
                            // including ones added by earlier calls, are skipped.
                            if (f.GlyphTable[c] == null)
                            {
                                 FontUtility.AddGlyph(f, nativeFont, c, '\0', '\0');
                            }
                        }
                    }
                    // Pair glyphs go last and are skipped for characters that already have a
                    // glyph, so a plain glyph added earlier wins over a pair for the same
                    // character.
                    AddFontGlyphs(f, nativeFont, invalidGlyphs);
                }
                ret.Add(f);
            }
            return ret;
        }
        private static void AddFontGlyphs(DefineFont font, GdiFont nativeFont, IEnumerable<KeyValuePair<char, Tuple<char, char>>> glyphs)
        {
            foreach (KeyValuePair<char, Tuple<char, char>> kvp in glyphs)
            {
                if (font.GlyphTable[kvp.Key] == null)
                {
                    FontUtility.AddGlyph(font, nativeFont, kvp.Key, kvp.Value.Item1, kvp.Value.Item2);
                }
            }
        }
        /// <summary>
        /// Fills the cached font for this range with every code unit of its span. The range must
        /// have a table entry, because the indexer returns null otherwise. For Greek that means
        /// 0x0370 through 0x03FF, which is 144 code units, less any glyphs already present.
        /// </summary>
        public DefineFont AddFontDefinition(string fontName, FontStyle style, CharacterRange range, FontGeneratorProgressEventHandler progressHandler)
        {
            DefineFont f = GetCachedDefineFont(fontName, style, range);
            using (GdiFont nativeFont = CreateFont(fontName, style))
            {
                // The counter is an int, not a char, so the loop ends for the Specials span whose
                // Max is 0xFFFF; a char counter would wrap to 0 and never exceed it.
                for (int i = rangeDefinitions[range].Min; i <= rangeDefinitions[range].Max; i++)
                {
                    char c = (char)i;
                    if (progressHandler != null)
                    {
                        // Position is the current code unit, so progress runs from Min to Max
                        // inclusive rather than from zero.
                        progressHandler(this, new FontGeneratorProgressEventArgs { Message = "Adding " + fontName + " glyphs (" + range.ToString() + ")", Min = rangeDefinitions[range].Min, Max = rangeDefinitions[range].Max, Position = c });
                    }
                    if (f.GlyphTable[c] == null)
                    {
                        FontUtility.AddGlyph(f, nativeFont, c, '\0', '\0');
                    }
                }
            }
            return f;
        }
        /// <summary>
        /// Empties only the cache; CharacterID keeps its value, so fonts built afterwards continue
        /// the numbering where it stopped.
        /// </summary>
        public void ClearFontDefinitions()
        {
            cachedFontDefinitions.Clear();
        }
        /// <summary>
        /// Holds the next ID for a new font; callers may set it to choose the starting ID.
        /// </summary>
        public ushort CharacterID { get; set; }
    }

    /// <summary>
    /// Progress snapshot passed to the handler; Position counts segments in the text overloads and
    /// code units in the range overload, always between Min and Max.
    /// </summary>
    public sealed class FontGeneratorProgressEventArgs : EventArgs
    {
        public int Min { get; set; }
        public int Position { get; set; }
        public int Max { get; set; }
        public string Message { get; set; }
    }
}
