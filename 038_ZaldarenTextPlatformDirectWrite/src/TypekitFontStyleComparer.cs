/*
 * Orders GdiFonts by how well their style matches a target style, using
 * CalculateRelativeStyleMatch. An exact match scores 0, an equal style-word set 1, anything else
 * 2. Lower scores sort first, and since scores are 0–2 the subtraction cannot overflow.
 */
using System.Collections.Generic;
using Zaldaren.Drawing.Text;

namespace Zaldaren.Text.Platform.DirectWrite;

internal sealed class TypekitFontStyleComparer: IComparer<GdiFont>
{
	private readonly System.Drawing.FontStyle targetFontStyle;

	public TypekitFontStyleComparer(System.Drawing.FontStyle targetFontStyle)
	{
		this.targetFontStyle = targetFontStyle;
	}

	public int Compare(GdiFont first, GdiFont second)
	{
		int firstScore = TypekitGdiFontExtensions.CalculateRelativeStyleMatch(first, targetFontStyle);
		int secondScore = TypekitGdiFontExtensions.CalculateRelativeStyleMatch(second, targetFontStyle);
		return firstScore - secondScore;
	}
}
