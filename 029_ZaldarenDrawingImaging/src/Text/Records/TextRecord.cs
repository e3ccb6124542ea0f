/*
 * A mutable value type that bundles one run of text with its font (a DefineFont tag plus name,
 * size and style flags), colours, bounds, per-character spacing and a reference point. Copies of
 * it share the same Spacing array.
 */
using System.Drawing;

using Zaldaren.SwfGen;
using Zaldaren.SwfSource.Tags.Fonts;
using FontStyle = Zaldaren.SwfGen.FontStyle;

namespace Zaldaren.Drawing.Imaging.Text.Records
{
	struct TextRecord
	{
		public DefineFont DefineFont { get; set; }
		public string FontName { get; set; }
		public float FontSize { get; set; }
		public FontStyle FontStyle { get; set; }
		public bool Underline { get; set; }
		public bool StrikeOut { get; set; }
		public string Text { get; set; }
		public Color ForeColor { get; set; }
		public Color BackColor { get; set; }
		public Rectangle Bounds { get; set; } 
		public short[] Spacing { get; set; } // This is the size to draw the text in
		public System.Drawing.Point PtRef { get; set; }
	}
}
