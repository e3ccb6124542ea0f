/*
 * Implements the DirectWrite text-analysis interface on the base empty analysis. Every member
 * declared here throws InvalidOperationException, including the overridden BidiRanges. It can
 * therefore fill an ITextAnalysis slot, but no bidi, script, shaping, placement or justification
 * data can be read through it. For example, a CharDataRange built over it throws in its
 * constructor, because that constructor reads CharData.
 */
using System;

namespace Zaldaren.Text.Platform.DirectWrite
{
    internal sealed class EmptyScriptAnalysis : Text.EmptyScriptAnalysis, ITextAnalysis
    {
        public RangeMap<SharpDX.DirectWrite.ScriptAnalysis> ScriptAnalyses
        {
            get => throw new InvalidOperationException();
        }

        public ICharData CharData
        {
            get => throw new InvalidOperationException();
        }

        public SharpDX.DirectWrite.TextAnalysisSource TextAnalysisSource
        {
            get => throw new InvalidOperationException();
        }

        /// <summary>
        /// Overridden so bidi data also throws instead of coming from the base class.
        /// </summary>
        public override RangeMap<byte> BidiRanges
        {
            get => throw new InvalidOperationException();
        }

        public void GetGlyphs(
            Range range,
            SharpDX.DirectWrite.FontFace fontFace,
            bool isRightToLeft,
            LayoutSpanStyle style,
            out short[] clusterMap,
            out SharpDX.DirectWrite.ShapingTextProperties[] textProps,
            out short[] glyphIndices,
            out SharpDX.DirectWrite.ShapingGlyphProperties[] glyphProps,
            out int actualGlyphCount)
        {
            throw new InvalidOperationException();
        }

        public void GetGlyphPlacements(
            Range range,
            CharDataRange chars,
            GlyphDataRange glyphs,
            SharpDX.DirectWrite.FontFace fontFace,
            float fontSize,
            bool allCaps,
            out float[] advances,
            out SharpDX.DirectWrite.GlyphOffset[] offsets)
        {
            throw new InvalidOperationException();
        }

        public byte GetBidiLevel(Range range)
        {
            throw new InvalidOperationException();
        }

        public void SetBidiLevel(Range range, byte bidiLevel)
        {
            throw new InvalidOperationException();
        }

        public SharpDX.DirectWrite.ScriptShapes GetShaping(Range range)
        {
            throw new InvalidOperationException();
        }

        public bool CaretRestrictedToClusters(int index)
        {
            throw new InvalidOperationException();
        }

        public SharpDX.DirectWrite.JustificationOpportunity[] GetJustificationOpportunities(
            SharpDX.DirectWrite.FontFace fontFace,
            float fontSize,
            Range range,
            SubArray<SharpDX.DirectWrite.ShapingGlyphProperties> glyphsProps)
        {
            throw new InvalidOperationException();
        }

        public void JustifyGlyphAdvances(
            float availableWidth,
            int glyphCount,
            SharpDX.DirectWrite.JustificationOpportunity[] opportunities,
            float[] toArray,
            SharpDX.DirectWrite.GlyphOffset[] glyphOffsets,
            out float[] justifiedAdvances,
            out SharpDX.DirectWrite.GlyphOffset[] justifiedOffsets)
        {
            throw new InvalidOperationException();
        }

        public void Refresh(Range range, Zaldaren.Enums.FlowDirection flowDirection)
        {
            throw new InvalidOperationException();
        }
    }
}
