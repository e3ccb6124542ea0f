using SharpDX.DirectWrite;

namespace Zaldaren.Text.Platform.DirectWrite;

/// <summary>
/// The per-character arrays of one analysed text, shared by every CharDataRange over it: the
/// characters, each one's glyph (cluster map), cumulative width and shaping properties.
/// </summary>
internal sealed class CharData : ICharData
{
	public CharData(string text)
	{
		Chars = text.ToCharArray();
		ToGlyphIndex = new short[Chars.Length];
		CumulativeWidths = new float[Chars.Length];
		Props = new ShapingTextProperties[Chars.Length];
		ClusterStart = new bool[Chars.Length];
	}

	public char[] Chars { get; }

	public int CharCount => Chars.Length;

	public int MarkerTextLength { get; set; }

	public short[] ToGlyphIndex { get; }

	public float[] CumulativeWidths { get; }

	public ShapingTextProperties[] Props { get; }

	public bool[] ClusterStart { get; }
}
