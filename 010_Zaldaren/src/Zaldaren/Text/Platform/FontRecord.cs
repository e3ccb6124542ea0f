using System;
using System.Drawing;
using Zaldaren.Model.Text;

namespace Zaldaren.Text.Platform
{
    /// <summary>
    /// A font the GDI engine's text records use: its face, character set, size in pixels and style.
    /// The GDI engine does not learn whether the face simulates bold or italic, so those stay unknown,
    /// and it carries no font data.
    /// </summary>
    [Serializable]
    internal sealed class FontRecord : IFontRecord
    {
        public FontRecord(string fontName, uint charSet, float fontSizePixels, FontStyle fontStyle)
        {
            FontName = fontName;
            CharSet = charSet;
            FontSizePixels = fontSizePixels;
            FontStyle = fontStyle;
        }

        public string FontName { get; }

        public uint CharSet { get; }

        public float FontSizePixels { get; }

        public FontStyle FontStyle { get; }

        public bool? SimulateBold => null;

        public bool? SimulateItalic => null;

        public object TagData => null;
    }
}
