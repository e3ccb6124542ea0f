using System;
using System.Globalization;
using System.Linq;
using SharpDX.DirectWrite;
using FlowDirection = Zaldaren.Enums.FlowDirection;
using DWScriptAnalysis = SharpDX.DirectWrite.ScriptAnalysis;

namespace Zaldaren.Text.Platform.DirectWrite;

/// <summary>
/// DirectWrite's analysis of one text: script runs, bidi levels and line breakpoints, and the
/// shaping, placement and justification of its ranges.
/// </summary>
internal sealed class ScriptAnalysis : ITextAnalysis
{
	private readonly string text;
	private readonly TextAnalyzer analyzer;
	private readonly TextAnalyzer1 analyzer1;
	private readonly Source source;
	private readonly CharData charData;
	private readonly LineBreakpoint[] breakpoints;
	private readonly RangeMap<DWScriptAnalysis> scriptAnalyses = new RangeMap<DWScriptAnalysis>(false);
	private readonly RangeMap<byte> bidiRanges = new RangeMap<byte>();
	private readonly RangeMap<bool> cursiveRanges = new RangeMap<bool>();

	public ScriptAnalysis(string text, FlowDirection baseFlowDirection, Factory factory)
	{
		this.text = text ?? string.Empty;
		analyzer = new TextAnalyzer(factory);
		analyzer1 = analyzer.QueryInterface<TextAnalyzer1>();
		source = new Source(this.text, baseFlowDirection.ToReadingDirection());
		charData = new CharData(this.text);
		breakpoints = new LineBreakpoint[this.text.Length];
		if (this.text.Length == 0)
			return;
		var sink = new Sink(this);
		analyzer.AnalyzeScript(source, 0, this.text.Length, sink);
		analyzer.AnalyzeBidi(source, 0, this.text.Length, sink);
		analyzer.AnalyzeLineBreakpoints(source, 0, this.text.Length, sink);
		for (var i = 0; i < this.text.Length; i++)
			charData.ClusterStart[i] = IsCaretStop(i);
	}

	public RangeMap<DWScriptAnalysis> ScriptAnalyses => scriptAnalyses;

	public ICharData CharData => charData;

	public TextAnalysisSource TextAnalysisSource => source;

	public int CharCount => text.Length;

	public RangeMap<byte> BidiRanges => bidiRanges;

	public RangeMap<bool> CursiveRanges => cursiveRanges;

	public bool IsWhiteSpace(int index) => breakpoints[index].IsWhitespace;

	/// <summary>
	/// The caret stops before every character but the second half of a surrogate pair and a
	/// combining mark.
	/// </summary>
	public bool IsCaretStop(int index)
	{
		if (char.IsLowSurrogate(text[index]))
			return false;
		var category = CharUnicodeInfo.GetUnicodeCategory(text[index]);
		return category != UnicodeCategory.NonSpacingMark && category != UnicodeCategory.EnclosingMark && category != UnicodeCategory.SpacingCombiningMark;
	}

	/// <summary>
	/// A word starts where a line may break before a character that is not white space.
	/// </summary>
	public bool IsWordStop(int index) => index == 0 || (!IsWhiteSpace(index) && IsSoftBreak(index));

	public bool IsWordStopSimple(int index) => index == 0 || (IsWhiteSpace(index - 1) && !IsWhiteSpace(index));

	public bool IsSoftBreak(int index) => breakpoints[index].BreakConditionBefore == BreakCondition.CanBreak;

	public byte GetBidiLevel(Range range) => bidiRanges.GetAt(range.Begin);

	public void SetBidiLevel(Range range, byte bidiLevel) => bidiRanges.Set(range, bidiLevel);

	public ScriptShapes GetShaping(Range range) => scriptAnalyses.GetAt(range.Begin).Shapes;

	public bool CaretRestrictedToClusters(int index) => GetScriptProperties(scriptAnalyses.GetAt(index)).RestrictCaretToClusters;

	public void GetGlyphs(Range range, FontFace fontFace, bool isRightToLeft, LayoutSpanStyle style, out short[] clusterMap, out ShapingTextProperties[] textProps, out short[] glyphIndices, out ShapingGlyphProperties[] glyphProps, out int actualGlyphCount)
	{
		var runText = RunText(range, style.AllCaps);
		// DirectWrite's recommended first guess of the glyph count; it asks for more when short.
		var maxGlyphCount = 3 * range.Length / 2 + 16;
		clusterMap = new short[range.Length];
		textProps = new ShapingTextProperties[range.Length];
		glyphIndices = new short[maxGlyphCount];
		glyphProps = new ShapingGlyphProperties[maxGlyphCount];
		analyzer.GetGlyphs(runText, range.Length, fontFace, false, isRightToLeft, scriptAnalyses.GetAt(range.Begin), null, null, null, null, maxGlyphCount, clusterMap, textProps, glyphIndices, glyphProps, out actualGlyphCount);
	}

	public void GetGlyphPlacements(Range range, CharDataRange chars, GlyphDataRange glyphs, FontFace fontFace, float fontSize, bool allCaps, out float[] advances, out GlyphOffset[] offsets)
	{
		advances = new float[glyphs.Count];
		offsets = new GlyphOffset[glyphs.Count];
		analyzer.GetGlyphPlacements(RunText(range, allCaps), chars.ToGlyphIndex.ToArray(), chars.Props.ToArray(), range.Length, glyphs.Glyphs.ToArray(), glyphs.Props.ToArray(), glyphs.Count, fontFace, fontSize, false, DirectWriteUtils.IsRightToLeft(GetBidiLevel(range)), scriptAnalyses.GetAt(range.Begin), null, null, null, advances, offsets);
	}

	public JustificationOpportunity[] GetJustificationOpportunities(FontFace fontFace, float fontSize, Range range, SubArray<ShapingGlyphProperties> glyphsProps)
	{
		var opportunities = new JustificationOpportunity[glyphsProps.Count];
		var clusterMap = new short[range.Length];
		Array.Copy(charData.ToGlyphIndex, range.Begin, clusterMap, 0, range.Length);
		analyzer1.GetJustificationOpportunities(fontFace, fontSize, scriptAnalyses.GetAt(range.Begin), range.Length, glyphsProps.Count, text.Substring(range.Begin, range.Length), clusterMap, glyphsProps.ToArray(), opportunities);
		return opportunities;
	}

	public void JustifyGlyphAdvances(float availableWidth, int glyphCount, JustificationOpportunity[] opportunities, float[] toArray, GlyphOffset[] glyphOffsets, out float[] justifiedAdvances, out GlyphOffset[] justifiedOffsets)
	{
		justifiedAdvances = new float[glyphCount];
		justifiedOffsets = new GlyphOffset[glyphCount];
		analyzer1.JustifyGlyphAdvances(availableWidth, glyphCount, opportunities, toArray, glyphOffsets, justifiedAdvances, justifiedOffsets);
	}

	/// <summary>
	/// Runs the bidi analysis again over the range with the paragraph's own base direction.
	/// </summary>
	public void Refresh(Range range, FlowDirection flowDirection)
	{
		if (range.Length <= 0)
			return;
		source.ReadingDirection = flowDirection.ToReadingDirection();
		analyzer.AnalyzeBidi(source, range.Begin, range.Length, new Sink(this));
	}

	public void Dispose()
	{
		analyzer1.Dispose();
		analyzer.Dispose();
	}

	private ScriptProperties GetScriptProperties(DWScriptAnalysis scriptAnalysis)
	{
		analyzer1.GetScriptProperties(scriptAnalysis, out var scriptProperties);
		return scriptProperties;
	}

	private string RunText(Range range, bool allCaps)
	{
		var runText = text.Substring(range.Begin, range.Length);
		return allCaps ? runText.ToUpper(CultureInfo.CurrentCulture) : runText;
	}

	private sealed class Source : TextAnalysisSource
	{
		private readonly string text;

		public Source(string text, ReadingDirection readingDirection)
		{
			this.text = text;
			ReadingDirection = readingDirection;
		}

		public ReadingDirection ReadingDirection { get; set; }

		public IDisposable Shadow { get; set; }

		public void Dispose()
		{
		}

		public string GetTextAtPosition(int textPosition) => textPosition <= text.Length ? text.Substring(textPosition) : null;

		public string GetTextBeforePosition(int textPosition) => textPosition <= 0 || textPosition > text.Length ? null : text.Substring(0, textPosition);

		public string GetLocaleName(int textPosition, out int textLength)
		{
			textLength = text.Length - textPosition;
			return null;
		}

		public NumberSubstitution GetNumberSubstitution(int textPosition, out int textLength)
		{
			textLength = text.Length - textPosition;
			return null;
		}
	}

	private sealed class Sink : TextAnalysisSink
	{
		private readonly ScriptAnalysis owner;

		public Sink(ScriptAnalysis owner)
		{
			this.owner = owner;
		}

		public IDisposable Shadow { get; set; }

		public void Dispose()
		{
		}

		public void SetScriptAnalysis(int textPosition, int textLength, DWScriptAnalysis scriptAnalysis)
		{
			var range = new Range(textPosition, textPosition + textLength);
			owner.scriptAnalyses.Set(range, scriptAnalysis);
			owner.cursiveRanges.Set(range, owner.GetScriptProperties(scriptAnalysis).IsCursiveWriting);
		}

		public void SetLineBreakpoints(int textPosition, int textLength, LineBreakpoint[] lineBreakpoints)
		{
			Array.Copy(lineBreakpoints, 0, owner.breakpoints, textPosition, textLength);
		}

		public void SetBidiLevel(int textPosition, int textLength, byte explicitLevel, byte resolvedLevel)
		{
			owner.bidiRanges.Set(new Range(textPosition, textPosition + textLength), resolvedLevel);
		}

		public void SetNumberSubstitution(int textPosition, int textLength, NumberSubstitution numberSubstitution)
		{
		}
	}
}
