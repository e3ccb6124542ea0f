/*
 * Holds shaped-glyph data as parallel arrays that grow by appending blocks. Allocate grows all six
 * arrays, while TempAllocate grows only glyphs, properties and character indices. Each returns the
 * index where its block starts.
 */
using System;
using SharpDX;
using SharpDX.DirectWrite;

namespace Zaldaren.Text.Platform.DirectWrite
{
	internal sealed class GlyphData
	{
		private short[] glyphs;
		private ShapingGlyphProperties[] glyphprops;
		private float[] advances;
		private GlyphOffset[] offsets;
		private JustificationOpportunity[] justificationOpportunities;
		private int[] charIndices;

		/// <summary>
		/// Count follows offsets, which TempAllocate does not grow. After Count 10 and
		/// TempAllocate(5), Count stays 10, and a later Allocate(3) resizes every array to 13.
		/// </summary>
		public int Count => offsets.Length;
		public short[] Glyphs => glyphs;
		public ShapingGlyphProperties[] Props => glyphprops;
		public float[] Advances => advances;
		public GlyphOffset[] Offsets => offsets;
		public JustificationOpportunity[] JustificationOpportunities => justificationOpportunities;
		public int[] ToCharIndex => charIndices;

		public GlyphData()
		{
			glyphs = Array.Empty<short>();
			glyphprops = Array.Empty<ShapingGlyphProperties>();
			advances = Array.Empty<float>();
			offsets = Array.Empty<GlyphOffset>();
			justificationOpportunities = Array.Empty<JustificationOpportunity>();
			charIndices = Array.Empty<int>();
		}

		/// <summary>
		/// Array.Resize keeps the existing contents. For example, with Count 4, Allocate(6) makes
		/// every array 10 long and returns 4.
		/// </summary>
		public int Allocate(int count)
		{
			var offset = Count;
			var size = offset + count;

			Array.Resize(ref glyphs, size);
			Array.Resize(ref glyphprops, size);
			Array.Resize(ref charIndices, size);
			Array.Resize(ref advances, size);
			Array.Resize(ref offsets, size);
			Array.Resize(ref justificationOpportunities, size);

			return offset;
		}

		public int TempAllocate(int count)
		{
			var offset = Count;
			var size = offset + count;

			Array.Resize(ref glyphs, size);
			Array.Resize(ref glyphprops, size);
			Array.Resize(ref charIndices, size);

			return offset;
		}

	}
}
