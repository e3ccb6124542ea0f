/*
 * Declares read-only per-character arrays for analyzed text: characters, glyph indices, cumulative
 * widths, shaping properties and cluster-start flags.
 */
using SharpDX.DirectWrite;

namespace Zaldaren.Text.Platform.DirectWrite;

internal interface ICharData
{
	char[] Chars
	{
		get;
	}

	int CharCount
	{
		get;
	}

	int MarkerTextLength
	{
		get;
	}

	short[] ToGlyphIndex
	{
		get;
	}

	float[] CumulativeWidths
	{
		get;
	}

	ShapingTextProperties[] Props
	{
		get;
	}

	bool[] ClusterStart
	{
		get;
	}
}
