using System;
using System.Collections.Generic;
using System.Drawing;
using CharacterRange = Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen.CharacterRange;

namespace Zaldaren.Player.Fonts
{
    /// <summary>
    /// What to embed of one font, style and text type: characters (each with its glyph index and
    /// actual code point), extra glyph indices, or whole character ranges.
    /// </summary>
    public sealed class PlayerFontEmbedDefinition
    {
        private readonly string assetName;
        private readonly List<ushort> extraGlyphs = new();

        public PlayerFontEmbedDefinition(string fontName, FontStyle fontStyle, string text, string glyphIndices, string actualCodePoints, PlayerTextType textType, string assetName)
            : this(fontName, fontStyle, textType, assetName)
        {
            AppendText(text, glyphIndices, actualCodePoints);
        }

        public PlayerFontEmbedDefinition(string fontName, FontStyle fontStyle, string extraGlyphs, PlayerTextType textType, string assetName)
            : this(fontName, fontStyle, textType, assetName)
        {
            AppendGlyphs(extraGlyphs);
        }

        public PlayerFontEmbedDefinition(string fontName, FontStyle fontStyle, CharacterRange[] characterRanges, PlayerTextType textType, string assetName)
            : this(fontName, fontStyle, textType, assetName)
        {
            CharacterRanges = characterRanges;
        }

        private PlayerFontEmbedDefinition(string fontName, FontStyle fontStyle, PlayerTextType textType, string assetName)
        {
            FontName = fontName;
            FontStyle = fontStyle;
            TextType = textType;
            this.assetName = assetName;
        }

        public string FontName { get; }

        public FontStyle FontStyle { get; }

        public PlayerTextType TextType { get; }

        /// <summary>
        /// With no asset name, the font name is used.
        /// </summary>
        public string AssetName => assetName ?? FontName;

        /// <summary>
        /// Each character mapped to its glyph index and actual code point ('\0' when not known).
        /// </summary>
        public Dictionary<char, Tuple<char, char>> Text { get; } = new();

        public IEnumerable<ushort> ExtraGlyphs => extraGlyphs;

        public CharacterRange[] CharacterRanges { get; }

        /// <summary>
        /// Adds the characters not yet present; glyphIndices and actualCodePoints run parallel to text.
        /// </summary>
        public void AppendText(string text, string glyphIndices, string actualCodePoints)
        {
            for (int i = 0; i < text.Length; i++)
            {
                if (!Text.ContainsKey(text[i]))
                {
                    Text.Add(text[i], new Tuple<char, char>(glyphIndices[i], actualCodePoints[i]));
                }
            }
        }

        /// <summary>
        /// Adds glyph indices (one per character of the string) not yet present.
        /// </summary>
        public void AppendGlyphs(string glyphs)
        {
            foreach (char glyph in glyphs)
            {
                if (!extraGlyphs.Contains(glyph))
                {
                    extraGlyphs.Add(glyph);
                }
            }
        }
    }
}
