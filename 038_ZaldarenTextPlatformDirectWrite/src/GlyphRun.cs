/*
 * Wraps a SharpDX glyph run with style flags, a run width and a glyph-to-character map, and
 * republishes its data in left-to-right order. For right-to-left bidi levels the Published
 * properties and the code point methods read their arrays from the end, so output position i is
 * the i-th glyph counted from the last. Advances and vertical offsets are converted with
 * PlayerUnits.PixelsToPlayerUnits. Offsets may be null, and the glyph count then comes from
 * Indices.
 */
using Zaldaren.Model.Text;
using SharpDX.DirectWrite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Text.Platform.DirectWrite
{
	internal sealed class GlyphRun
	{
		private readonly int[] toCharIndices;

		public float FontSize => RawGlyphRun.FontSize;

		public FontFace FontFace => RawGlyphRun.FontFace;

		public float[] Advances => RawGlyphRun.Advances;

		public float FirstGlyphXOffset
		{
			get
			{
				// Right-to-left runs use the last offset. A null Offsets array gives no value and
				// returns 0; an empty one gives a default offset, which is also 0.
				GlyphOffset? offset = DirectWriteUtils.IsRightToLeft(BidiLevel) ? Offsets?.LastOrDefault() : Offsets?.FirstOrDefault();
				GlyphOffset valueOrDefault = offset.GetValueOrDefault();
				if (!offset.HasValue)
				{
					return 0f;
				}
				return valueOrDefault.AdvanceOffset;
			}
		}

		public float[] PublishedAdvances
		{
			get
			{
				bool isRightToLeft = DirectWriteUtils.IsRightToLeft(BidiLevel);
				float[] advances = Advances;
				GlyphOffset[] offsets = Offsets;
				// The output is sized to the shorter of the advances and the glyph count, so
				// neither array is read past its end.
				int glyphCount = offsets?.Length ?? Indices.Length;
				float[] array = new float[Math.Min(advances.Length, glyphCount)];
				for (int i = 0; i < array.Length; i++)
				{
					int advanceIndex = (isRightToLeft ? (advances.Length - i - 1) : i);
					int offsetIndex = (isRightToLeft ? (glyphCount - i - 1) : i);
					// The next glyph in published order: one step forward for left-to-right, one
					// step back in the stored arrays for right-to-left.
					int nextOffsetIndex = ((!isRightToLeft) ? (offsetIndex + 1) : (offsetIndex - 1));
					float offset = offsets?.ElementAt(offsetIndex).AdvanceOffset ?? 0f;
					float nextOffset = ((offsets != null && i + 1 < glyphCount) ? offsets[nextOffsetIndex].AdvanceOffset : 0f);
					// Each advance absorbs its own glyph's shift and removes the next glyph's
					// shift, so summed advances land on the shifted positions. Advance 10, offset
					// 2 and next offset 1 give 11 pixels before conversion. The last glyph uses a
					// next offset of 0.
					array[i] = PlayerUnits.PixelsToPlayerUnits(advances[advanceIndex] + offset - nextOffset);
				}
				return array;
			}
		}

		public int BidiLevel => RawGlyphRun.BidiLevel;

		public short[] Indices => RawGlyphRun.Indices;

		public char[] PublishedIndices
		{
			get
			{
				short[] indices = Indices;
				char[] array = new char[indices.Length];
				bool isRightToLeft = DirectWriteUtils.IsRightToLeft(BidiLevel);
				for (int i = 0; i < array.Length; i++)
				{
					int index = (isRightToLeft ? (indices.Length - i - 1) : i);
					array[i] = (char)indices[index];
				}
				return array;
			}
		}

		public GlyphOffset[] Offsets => RawGlyphRun.Offsets;

		public float[] PublishedOffsets
		{
			get
			{
				GlyphOffset[] offsets = Offsets;
				// With no offsets the array stays all zeros at the glyph count.
				float[] array = new float[offsets?.Length ?? Indices.Length];
				if (offsets != null)
				{
					bool isRightToLeft = DirectWriteUtils.IsRightToLeft(BidiLevel);
					for (int i = 0; i < array.Length; i++)
					{
						int index = (isRightToLeft ? (offsets.Length - i - 1) : i);
						// The upward ascender offset is negated, giving a downward-positive value.
						array[i] = PlayerUnits.PixelsToPlayerUnits(0f - offsets[index].AscenderOffset);
					}
				}
				return array;
			}
		}

		public SharpDX.DirectWrite.GlyphRun RawGlyphRun { get; }

		public bool IsBold { get; }

		public bool IsItalic { get; }

		public bool IsAllCaps { get; }

		public bool UsingFallbackFont { get; }

		public float RunWidth { get; }

		public GlyphRun(SharpDX.DirectWrite.GlyphRun rawGlyphRun, int[] toCharIndices, float runWidth, bool isBold, bool isItalic, bool isAllCaps, bool usingFallbackFont)
		{
			RawGlyphRun = rawGlyphRun;
			this.toCharIndices = toCharIndices;
			RunWidth = runWidth;
			IsBold = isBold;
			IsItalic = isItalic;
			IsAllCaps = isAllCaps;
			UsingFallbackFont = usingFallbackFont;
		}

		public IList<KeyValuePair<char, char[]>> GetCodePointsList(GlyphRunDescription glyphRunDescription)
		{
			short[] indices = Indices;
			string text = glyphRunDescription.Text;
			bool isRightToLeft = DirectWriteUtils.IsRightToLeft(BidiLevel);
			List<KeyValuePair<char, char[]>> list = new List<KeyValuePair<char, char[]>>(indices.Length);
			for (int i = 0; i < indices.Length; i++)
			{
				int index = (isRightToLeft ? (indices.Length - i - 1) : i);
				// The glyph id is reversed here, while GetPublishedCodePoint gets the unreversed i
				// and does its own reversal.
				list.Add(new KeyValuePair<char, char[]>((char)indices[index], new char[1] { GetPublishedCodePoint(text, i, isRightToLeft) }));
			}
			return list;
		}

		public char[] GetActualCodePoints(GlyphRunDescription glyphRunDescription)
		{
			string text = glyphRunDescription.Text;
			bool isRightToLeft = DirectWriteUtils.IsRightToLeft(BidiLevel);
			char[] array = new char[Indices.Length];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = GetPublishedCodePoint(text, i, isRightToLeft);
			}
			return array;
		}

		private char GetPublishedCodePoint(string text, int index, bool isRightToLeft)
		{
			// For right-to-left, reads the map from its end and also mirrors the character index
			// within text. With text length 5 and three map entries, index 0 reads
			// toCharIndices[2]; if that is 4, it returns text[0].
			int charIndex = toCharIndices[isRightToLeft ? (toCharIndices.Length - index - 1) : index];
			return text[isRightToLeft ? (text.Length - charIndex - 1) : charIndex];
		}
	}
}
