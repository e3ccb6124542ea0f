/*
 * Describes the result of analyzing one string with DirectWrite, and is disposable. It combines
 * per-range script analyses, per-character data and the analysis source. It also exposes glyph
 * shaping (clusters, glyph indices, properties), glyph placement (advances and offsets), bidi
 * levels, justification and caret cluster rules. Refresh takes a range and a flow direction.
 */
using System;
using Zaldaren.Enums;
using SharpDX.DirectWrite;
using FlowDirection = Zaldaren.Enums.FlowDirection;

namespace Zaldaren.Text.Platform.DirectWrite;

internal interface ITextAnalysis: IScriptAnalysis, IDisposable
{
	RangeMap<SharpDX.DirectWrite.ScriptAnalysis> ScriptAnalyses
	{
		get;
	}

	ICharData CharData
	{
		get;
	}

	TextAnalysisSource TextAnalysisSource
	{
		get;
	}

	void GetGlyphs(Range range, FontFace fontFace, bool isRightToLeft, LayoutSpanStyle style, out short[] clusterMap, out ShapingTextProperties[] textProps, out short[] glyphIndices, out ShapingGlyphProperties[] glyphProps, out int actualGlyphCount);

	void GetGlyphPlacements(Range range, CharDataRange chars, GlyphDataRange glyphs, FontFace fontFace, float fontSize, bool allCaps, out float[] advances, out GlyphOffset[] offsets);

	byte GetBidiLevel(Range range);

	void SetBidiLevel(Range range, byte bidiLevel);

	ScriptShapes GetShaping(Range range);

	bool CaretRestrictedToClusters(int index);

	JustificationOpportunity[] GetJustificationOpportunities(FontFace fontFace, float fontSize, Range range, SubArray<ShapingGlyphProperties> glyphsProps);

	/// <summary>
	/// Takes opportunities from GetJustificationOpportunities, plus the advances and offsets to
	/// stretch to availableWidth.
	/// </summary>
	void JustifyGlyphAdvances(float availableWidth, int glyphCount, JustificationOpportunity[] opportunities, float[] toArray, GlyphOffset[] glyphOffsets, out float[] justifiedAdvances, out GlyphOffset[] justifiedOffsets);

	void Refresh(Range range, FlowDirection flowDirection);
}
