/*
 * Serializable record of a resolved font. It holds the GDI name, pixel size, charset and intended
 * style, plus whether DirectWrite simulates bold or italic. The DirectWrite font data travels in
 * TagData.
 */
using System;
using System.Drawing;
using Zaldaren.Drawing.DirectWrite;
using Zaldaren.Model.Text;
using SharpDX.DirectWrite;
using FontStyle = SharpDX.DirectWrite.FontStyle;

namespace Zaldaren.Text.Platform.DirectWrite
{
	[Serializable]
	internal sealed class FontRecord : IFontRecord
	{
		public string FontName { get; set; }
		public uint CharSet { get; set; }
		public float FontSizePixels { get; set; }
		public System.Drawing.FontStyle FontStyle { get; set; }
		public bool? SimulateBold { get; set; }
		public bool? SimulateItalic { get; set; }

		public object TagData { get; set; }

		public FontRecord(string gdiFontName, float fontSizeInPixels, uint charSet, System.Drawing.FontStyle intendedFontStyle, SharpDX.DirectWrite.Font font,
			DirectWriteFontData directWriteFontData)
		{
			FontName = gdiFontName;
			FontSizePixels = fontSizeInPixels;
			CharSet = charSet;

			FontStyle = intendedFontStyle;

			// The constructor always sets both flags; an oblique simulation counts as simulated
			// italic.
			SimulateBold = font.Simulations.HasFlag(FontSimulations.Bold);
			SimulateItalic = font.Simulations.HasFlag(FontSimulations.Oblique);

			TagData = directWriteFontData;
		}
	}
}
