/*
 * Tracks a slice [rangeBegin, rangeEnd) of a shared GlyphData buffer and exposes that slice of
 * each parallel glyph array. Attach starts an empty range at the buffer's current Count. Allocate
 * then grows the buffer and moves the end to the new Count, so ranges attached in turn sit back to
 * back. The Set methods copy from position zero of a source array into the start of the slice.
 * Everything except the constructor, Detach, IsAttached, Offset and Count needs an attached
 * buffer.
 */
using SharpDX.DirectWrite;
using System;
using System.Linq;

namespace Zaldaren.Text.Platform.DirectWrite
{
	internal class GlyphDataRange
	{
		private int rangeBegin;

		private int rangeEnd;

		private GlyphData data;

		public int Offset => rangeBegin;

		public int Count => rangeEnd - rangeBegin;

		public char[] GlyphsAsArray => Glyphs.Select(g => unchecked((char)(ushort)g)).ToArray();

		public SubArray<short> Glyphs => new SubArray<short>(data.Glyphs, Offset, Count);

		public SubArray<ShapingGlyphProperties> Props => new SubArray<ShapingGlyphProperties>(data.Props, Offset, Count);

		public SubArray<float> Advances => new SubArray<float>(data.Advances, Offset, Count);

		public SubArray<GlyphOffset> Offsets => new SubArray<GlyphOffset>(data.Offsets, Offset, Count);

		public SubArray<JustificationOpportunity> JustificationOpportunities => new SubArray<JustificationOpportunity>(data.JustificationOpportunities, Offset, Count);

		public SubArray<int> ToCharIndex => new SubArray<int>(data.ToCharIndex, Offset, Count);

		public bool IsAttached => data != null;

		public GlyphDataRange()
		{
			data = null;
			rangeBegin = 0;
			rangeEnd = 0;
		}

		public void Attach(GlyphData glyphData)
		{
			data = glyphData;
			// Both ends start at the buffer's Count, so the range is empty and begins after
			// everything already allocated.
			rangeBegin = glyphData.Count;
			rangeEnd = glyphData.Count;
		}

		public void Detach()
		{
			data = null;
		}

		public int TempAllocate(int count)
		{
			return data.TempAllocate(count);
		}

		public void Allocate(int count)
		{
			data.Allocate(count);
			// The end is read back from data.Count, so the range reaches from its start to the
			// buffer's current end.
			rangeEnd = data.Count;
		}

		public void Deallocate()
		{
			// Passes the negated length to Allocate: a range 10..14 passes -4. The end is then
			// resynced from data.Count.
			data.Allocate(-(rangeEnd - rangeBegin));
			rangeEnd = data.Count;
		}

		public int SafeToCharIndex(int glyphIndex, CharDataRange chars)
		{
			int charCount = chars.Count;
			// A glyph index equal to Count (one past the last glyph), or an empty character range,
			// maps to chars.Count instead of reading ToCharIndex.
			if (glyphIndex != Count && charCount != 0)
			{
				return ToCharIndex[glyphIndex];
			}
			return charCount;
		}

		public int GetClusterEndIndex(int index)
		{
			// Scans forward for the next cluster-start glyph, or returns Count. With Count 5 and a
			// cluster start at 3, index 1 gives 3.
			int endIndex = index + 1;
			while (endIndex < Count)
			{
				if (Props[endIndex].IsClusterStart)
				{
					return endIndex;
				}
				endIndex++;
			}
			return endIndex;
		}

		public void SetAdvances(float[] advances, int count)
		{
			// Count is not checked against this range's Count.
			Array.Copy(advances, 0, data.Advances, rangeBegin, count);
		}

		public void SetOffsets(GlyphOffset[] offsets, int count)
		{
			Array.Copy(offsets, 0, data.Offsets, rangeBegin, count);
		}

		public void SetJustificationOpportunities(JustificationOpportunity[] opportunities, int count)
		{
			Array.Copy(opportunities, 0, data.JustificationOpportunities, rangeBegin, count);
		}

		protected void SetProps(ShapingGlyphProperties[] glyphProps, int count)
		{
			Array.Copy(glyphProps, 0, data.Props, rangeBegin, count);
		}

		protected void SetGlyphs(short[] glyphIndices, int count)
		{
			Array.Copy(glyphIndices, 0, data.Glyphs, rangeBegin, count);
		}
	}
}
