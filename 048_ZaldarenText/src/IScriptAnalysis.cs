using System;

namespace Zaldaren.Text {
    public interface IScriptAnalysis : IDisposable {
        /// <summary>
        /// Gets the number of chars in the source text, based on the char positions available in the analysis.
        /// This <b>may</b> be less than the source text because of how the BiDi ranges are set - they may stop short
        /// of the actual number of characters.
        /// </summary>
        int CharCount { get; }

        /// <summary>
        /// Each query works on one character index within CharCount.
        /// </summary>
        bool IsWhiteSpace(int index);
        bool IsCaretStop(int index);
        bool IsWordStop(int index);
        bool IsWordStopSimple(int index);
        bool IsSoftBreak(int index);

        /// <summary>
        /// Gets a char range containing a map of BiDi levels for each char position.
        /// RangeMap.Values map 1-to-1 with RangeMap.Ranges, so the array returned can be easily enumerated
        /// with <see cref="RangeMap{TValue}.GetRangeValues(Range)"/>:
        /// <code>
        /// <para>foreach (var range in analysis.BidiRanges.Ranges) {</para>
        /// <para>&nbsp;&nbsp;var level = analysis.BidiRanges[range];</para>
        /// <para>&nbsp;&hellip;</para>
        /// <para>}</para>
        /// </code>
        /// </summary>
        RangeMap<byte> BidiRanges { get; }
        /// <summary>
        /// Marks the runs of cursive script, where characters join and should not be split.
        /// </summary>
        RangeMap<bool> CursiveRanges { get; }
    }
}
