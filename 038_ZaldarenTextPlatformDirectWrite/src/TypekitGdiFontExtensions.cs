/*
 * Scores how closely a GdiFont's style matches a requested FontStyle. The requested style and the
 * font's identified style are each turned into a lowercase set of style words for comparison.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Drawing.Text;
using FontStyle = System.Drawing.FontStyle;

namespace Zaldaren.Text.Platform.DirectWrite;

internal static class TypekitGdiFontExtensions
{
	/// <summary>
	/// 0 when the style flags are equal; 1 when the flags differ but the word sets match (ignoring
	/// order and duplicates); otherwise 2.
	/// </summary>
	public static int CalculateRelativeStyleMatch(this GdiFont gdiFont, FontStyle searchStyle)
	{
		if (searchStyle == gdiFont.Style)
		{
			return 0;
		}
		if (searchStyle.ToStyleStringsSet().SetEquals(gdiFont.IdentifiedStyleStrings()))
		{
			return 1;
		}
		return 2;
	}

	public static ISet<string> ToStyleStringsSet(this FontStyle fontStyle)
	{
		var hashSet = new HashSet<string>();
		if (fontStyle == FontStyle.Regular)
		{
			hashSet.Add("regular".ToLowerInvariant());
		}
		if (fontStyle.HasFlag(FontStyle.Bold))
		{
			hashSet.Add("bold".ToLowerInvariant());
		}
		if (fontStyle.HasFlag(FontStyle.Italic))
		{
			hashSet.Add("italic".ToLowerInvariant());
		}
		// Covers flags such as Underline or Strikeout alone, which add no word, so they also count
		// as "regular".
		if (hashSet.Count == 0)
		{
			hashSet.Add("regular".ToLowerInvariant());
		}
		return hashSet;
	}

	public static IEnumerable<string> IdentifiedStyleStrings(this GdiFont gdiFont)
	{
		if (string.IsNullOrEmpty(gdiFont.IdentifiedStyle))
		{
			return gdiFont.Style.ToStyleStringsSet();
		}
		// Splits on single spaces and lowercases, so "Bold Italic" matches Bold|Italic; a double
		// space yields an empty word and breaks set equality.
		return gdiFont.IdentifiedStyle.Split(new char[]
		{
			' '
		}).Select((string styleString) => styleString.ToLowerInvariant());
	}
}
