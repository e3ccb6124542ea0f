/*
 * Collects a text run for encoding: font, scale, color and alpha, plus three lazily created lists
 * of lines, word indexes and glyphs that the Add methods fill. ToString packs all of this into one
 * string in a fixed order. It sizes the glyph and word-index fields from the largest values
 * present, so the header and the entries agree. XML gets the color only as a hex string, and the
 * glyph Y offset, link id and ref id never reach XML.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Serialization.Json;

namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    [JsonNodeType(UniqueElement = true)]
    public class DrawText : VectorCommand, IJsonCommand
    {
        private const string CommandId = "i";

        [XmlAttribute("fontId")]
        public string FontId { get; set; }

        [XmlAttribute("scale")]
        public float Scale { get; set; }

        [XmlAttribute("colorInt")]
        public int Color { get; set; }

        [XmlIgnore]
        public string LinkId { get; set; }

        [XmlIgnore]
        public string RefId { get; set; }


        /// <summary>
        /// This follows XmlSerializer's ShouldSerialize pattern: returning false keeps the colorInt
        /// attribute out of the output.
        /// </summary>
        public bool ShouldSerializeColor()
        {
            return false;
        }

        [XmlAttribute("color")]
        public string ColorString
        {
            // Uppercase hex, at least six digits: 255 gives "0x0000FF", and 0xFF8000 gives
            // "0xFF8000".
            get { return $"0x{Color:X6}"; }
            // Writes are discarded, so reading XML never sets Color from this attribute.
            set { }
        }

        [XmlAttribute("alpha")]
        public int Alpha { get; set; }

        [XmlArray("lines")]
        [XmlArrayItem(typeof(VectorTextLine), ElementName = "ln")]
        public List<VectorTextLine> Lines { get; set; }

        public void AddLine(int charCount, float xPos, float yPos)
        {
            if (Lines == null) Lines = new List<VectorTextLine>();

            Lines.Add(new VectorTextLine() { CharCount = charCount, X = xPos, Y = yPos });
        }

        [XmlArray("wordIndexes")]
        [XmlArrayItem(typeof(int), ElementName = "idx")]
        public List<int> WordIndexes { get; set; }

        public void AddWordIndex(int wordIndex)
        {
            if (WordIndexes == null) WordIndexes = new List<int>();

            WordIndexes.Add(wordIndex);
        }

        [XmlArray("glyphs")]
        [XmlArrayItem(typeof(VectorTextGlyph), ElementName = "g")]
        public List<VectorTextGlyph> Glyphs { get; set; }


        public void AddGlyph(float dX, int index, float yOffset)
        {
            if (Glyphs == null) Glyphs = new List<VectorTextGlyph>();

            Glyphs.Add(new VectorTextGlyph { Dx = dX, Index = index, YOffset = yOffset });
        }

        private int GlyphSize
        {
            get
            {
                // Starts at 0, so with no glyphs the width is 1.
                var maxIndex = 0;
                if (Glyphs != null)
                {
                    for (int i = 0; i < Glyphs.Count; i++)
                    {
                        var glyph = Glyphs[i];
                        if (maxIndex < glyph.Index)
                            maxIndex = glyph.Index;
                    }
                }

                // Example: a largest index of 100 gives width 2, and a largest index of 5000 gives
                // width 3.
                if (maxIndex < 64)
                    return 1;
                else if (maxIndex < 4096)
                    return 2;
                else
                    return 3;
            }
        }
        /// <summary>
        /// Three digits once there are 4096 or more word indexes, or any index is 4096 or larger,
        /// otherwise two.
        /// </summary>
        private int WordIndexSize
        {
            get
            {
                if (WordIndexes != null && (WordIndexes.Count >= 4096 || WordIndexes.Exists(i => i >= 4096)))
                    return 3;
                else
                    return 2;
            }
        }

        public override string ToString()
        {
            var key = new StringBuilder();
            // Read once, so the width written in the header matches the width used for every glyph
            // index below.
            var glyphSize = this.GlyphSize;
            key.Append(CommandId + FontId +
                FBase10toN(Scale, 2) + UBase10toN(Color, 4) + UBase10toN(Alpha, 2) + UBase10toN(glyphSize, 1) +
                UBase10toN(Lines == null ? 0 : Lines.Count, 2));

            if (Lines != null)
            {
                foreach (var textLine in Lines)
                {
                    key.Append(UBase10toN(textLine.CharCount, 2) + FBase10toN(textLine.X, 2) + FBase10toN(textLine.Y, 2));
                }
            }
            // With indexes, this writes the count at width 3, then the width digit, then each
            // index. With none, it writes only a zero count and no width digit.
            if (WordIndexes != null && WordIndexes.Count > 0)
            {
                var idxSize = this.WordIndexSize;
                key.Append(UBase10toN(WordIndexes.Count, 3));
                key.Append(UBase10toN(idxSize, 1));
                foreach (var idx in WordIndexes)
                {
                    key.Append(UBase10toN(idx, idxSize));
                }
            }
            else
                key.Append(UBase10toN(0, 3));
            // Each glyph writes Dx and then its index at the header's glyph width; YOffset is not
            // encoded.
            if (Glyphs != null)
            {
                foreach (var glyph in Glyphs)
                {
                    key.Append(FBase10toN(glyph.Dx, 2));
                    key.Append(UBase10toN(glyph.Index, glyphSize));
                }
            }

            // Appended raw with no length prefix; a null value becomes empty.
            key.Append(LinkId ?? "");
            key.Append(RefId ?? "");
            return key.ToString();
        }
    }

    /// <summary>
    /// One glyph entry: Dx and Index go to XML and ToString, while YOffset stays in memory only.
    /// </summary>
    public class VectorTextGlyph : bwInfiniteLifetimeMarshalByRefObject
    {
        [XmlAttribute("dx")]
        public float Dx { get; set; }

        [XmlAttribute("idx")]
        public int Index { get; set; }

        [XmlIgnore]
        public double YOffset { get; set; }

    }
}
