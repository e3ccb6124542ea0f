/*
 * Document wrapper that keeps spell-check results in a range map aligned with the inner document's
 * text and exposes content decorated with them. Inner edits resize the results and dirtyRanges
 * maps and mark the edited words dirty. Update later walks the dirty ranges with an ISpellChecker,
 * records the results and clears the flags. Caret events decide when Changed is raised so
 * underlines redraw. While suppressAtCaret is set, the word the caret touches is drawn as correct.
 * The Content getter resizes results to the current text length before wrapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Model.Text;

namespace Zaldaren.Text
{
    public class SpellCheckedDocument : DocumentWrapper
    {
        private readonly IEditor editor;
        /// <summary>
        /// Both maps use document coordinates: results holds the verdict per range, and dirtyRanges
        /// is true where text still awaits checking.
        /// </summary>
        private readonly RangeMap<SpellCheckResult> results = new RangeMap<SpellCheckResult>();
        private readonly RangeMap<bool> dirtyRanges = new RangeMap<bool>();

        /// <summary>
        /// Set by the private Invalidate. Cleared once the caret touches a word with no dirty text,
        /// or by the public Invalidate.
        /// </summary>
        private bool suppressAtCaret = true;

        public SpellCheckedDocument(IEditor editor)
            : base(editor.Document) {
            this.editor = editor;
            editor.CaretInsertSpanStyleChanged += OnCaretInsertSpanStyleChanged;
            editor.CaretChanged += OnCaretChanged;
        }

        private void OnCaretInsertSpanStyleChanged(object sender, EventArgs e) {
            if (CaretOnLastEmptyBlock(editor.BeginCaret, editor.EndCaret))
                FireChanged();
        }

        protected override void OnInnerChanged(object sender, DocumentChangedEventArgs args) {
            // The old text span is invalidated, widened to whole words, before the maps change
            // length. For example, StartIndex 10 with OldLength 2 and NewLength 5 inserts [12,15)
            // as correct and dirty, while a shrink from 5 to 2 contracts [12,15).
            Invalidate(new Range(args.StartIndex, args.StartIndex + args.OldLength));
            if (args.OldLength < args.NewLength) {
                Range dirtyRange = new Range(args.StartIndex + args.OldLength, args.StartIndex + args.NewLength);
                results.Insert(dirtyRange, SpellCheckResult.Correct);
                dirtyRanges.Insert(dirtyRange, true);
            } else if (args.NewLength < args.OldLength) {
                Range clearRange = new Range(args.StartIndex + args.NewLength, args.StartIndex + args.OldLength);
                results.Contract(clearRange);
                dirtyRanges.Contract(clearRange);
            }
            base.OnInnerChanged(sender, args);
        }

        private void OnCaretChanged(object sender, CaretChangedEventArgs caretChangedEventArgs) {
            // Returns when neither caret moved.
            if (caretChangedEventArgs.NewBeginCaret == caretChangedEventArgs.OldBeginCaret &&
                caretChangedEventArgs.NewEndCaret == caretChangedEventArgs.OldEndCaret)
                return;
            Range oldTouchedWord = TouchedWordRange(caretChangedEventArgs.OldBeginCaret, caretChangedEventArgs.OldEndCaret);
            Range newTouchedWord = TouchedWordRange(caretChangedEventArgs.NewBeginCaret, caretChangedEventArgs.NewEndCaret);
            // A redraw is needed when the old or new touched word has a non-correct result, since
            // suppression may hide or reveal its mark, or when the empty-last-block state flips.
            if (results.Sub(oldTouchedWord).Any(p => p.Value != SpellCheckResult.Correct) ||
                results.Sub(newTouchedWord).Any(p => p.Value != SpellCheckResult.Correct) ||
                CaretOnLastEmptyBlock(caretChangedEventArgs.NewBeginCaret, caretChangedEventArgs.NewEndCaret) != CaretOnLastEmptyBlock(caretChangedEventArgs.OldBeginCaret, caretChangedEventArgs.OldEndCaret))
                FireChanged();
            // Suppression ends once the caret touches only checked text, so a word stays unmarked
            // while it is still being typed.
            if (!dirtyRanges.Sub(newTouchedWord).Any(p => p.Value))
                suppressAtCaret = false;
        }

        /// <summary>
        /// True only when both carets sit at the very end of the content and that position is a
        /// block start.
        /// </summary>
        private bool CaretOnLastEmptyBlock(Caret beginCaret, Caret endCaret) {
            return beginCaret.EditIndex == base.Content.Length &&
                    endCaret.EditIndex == base.Content.Length &&
                    base.Content.IsBlockStart(base.Content.Length);
        }

        /// <summary>
        /// Keeps a map's domain equal to length. For example, a map ending at 20 grown to 25 gets
        /// [20,25) filled with fillValue; shrunk to 15, it has [15,20) cleared. An empty map counts
        /// as length 0.
        /// </summary>
        private static void SetLength<T>(RangeMap<T> rangeMap, int length, T fillValue) {
            var oldLength = rangeMap.Any() ? rangeMap.Domain.End : 0;
            if (oldLength < length)
                rangeMap.Set(new Range(oldLength, length), fillValue);
            rangeMap.Clear(new Range(length, oldLength));
        }

        protected virtual IContent CreateContent(IContent content, RangeMap<SpellCheckResult> results, Range suppressRange) {
            return new SpellCheckedContent(content, results, suppressRange);
        }

        public override IContent Content {
            get {
                // Resizing on every read keeps the results domain equal to the text length before
                // blocks look up ranges.
                SetLength(results, base.Content.Length, SpellCheckResult.Correct);
                // When suppression is off, the range at -1 lies before every text index.
                Range suppressRange = suppressAtCaret ? TouchedWordRange(editor.BeginCaret, editor.EndCaret) : new Range(-1, -1);
                return CreateContent(base.Content, results, suppressRange);
            }
        }

        /// <summary>
        /// Carets are ordered and clamped, then moved with Retire and Advance before snapping to
        /// word boundaries.
        /// </summary>
        private Range TouchedWordRange(Caret beginCaret, Caret endCaret) {
            if (endCaret < beginCaret) {
                Caret temp = endCaret;
                endCaret = beginCaret;
                beginCaret = temp;
            }
            beginCaret = editor.ClampCaret(beginCaret);
            endCaret = editor.ClampCaret(endCaret);
            return WordSnappedRange(editor.ScriptAnalysis.Retire(beginCaret), editor.ScriptAnalysis.Advance(endCaret));
        }

        /// <summary>
        /// Converts a plain range into carets whose second value is 0.
        /// </summary>
        private Range TouchedWordRange(Range range) {
            return TouchedWordRange(new Caret(range.Begin, 0), new Caret(range.End, 0));
        }

        /// <summary>
        /// SnapToWords adjusts the local copies by reference, and only their edit indices form the
        /// range.
        /// </summary>
        private Range WordSnappedRange(Caret beginCaret, Caret endCaret) {
            Caret localBeginCaret = beginCaret;
            Caret localEndCaret = endCaret;
            editor.ScriptAnalysis.SnapToWords(ref localBeginCaret, ref localEndCaret);
            return new Range(localBeginCaret.EditIndex, localEndCaret.EditIndex);
        }

        public SpellCheckResult GetResult(int index) {
            return results.GetAt(index);
        }

        /// <summary>
        /// Scans ranges in order and stops at the first one containing index. It returns true only
        /// when that range's value is exactly MisspelledWord or BadGrammar, so other flags,
        /// including other misspelling bits, give false.
        /// </summary>
        public bool TryGetMisspelledRange(int index, out SpellCheckResult result, out Range range) {
            range = default(Range);
            result = SpellCheckResult.Correct;
            foreach (var p in results) {
                Range r = p.Key;
                if (r.Contains(index)) {
                    SpellCheckResult resultForRange = p.Value;
                    if (resultForRange == SpellCheckResult.MisspelledWord || resultForRange == SpellCheckResult.BadGrammar) {
                        result = p.Value;
                        range = p.Key;
                        return true;
                    }
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// The private overload turns suppression on, so clearing it must come afterwards; this
        /// lets the caret's word show marks after a full recheck.
        /// </summary>
        public void Invalidate() {
            Invalidate(new Range(0, Content.Length));
            suppressAtCaret = false;
        }

        /// <summary>
        /// Clips to the text, widens to whole words, resets the results to correct and marks the
        /// range dirty.
        /// </summary>
        private void Invalidate(Range range) {
            range = range.Intersect(new Range(0, base.Content.Length));
            range = TouchedWordRange(range);
            results.Set(range, SpellCheckResult.Correct);
            dirtyRanges.Set(range, true);
            suppressAtCaret = true;
        }

        /// <summary>
        /// Clearing the dirty flag here is what lets Update's outer loop move on to the next dirty
        /// range.
        /// </summary>
        private void Set(Range range, SpellCheckResult result) {
            results.Set(range, result);
            dirtyRanges.Set(range, false);
        }

        /// <summary>
        /// Repeatedly takes the first dirty range, widens it to word boundaries, marks it correct
        /// and clean, then lets the checker scan it. Each false return from CheckString leaves
        /// start and end around a reported piece; that piece's result is stored, and scanning
        /// resumes from its end. The method returns an empty pair in every case.
        /// </summary>
        public KeyValuePair<Range, string> Update(ISpellChecker checker) {
            // Ensure that both result and dirty range maps agree on the content's domain
            SetLength(dirtyRanges, base.Content.Length, true);
            // Don't bother checking the empty string
            if (base.Content.Length == 0) return new KeyValuePair<Range, string>();

            var content = base.Content.Text;
            
            Range suppressRange = suppressAtCaret ? TouchedWordRange(editor.BeginCaret, editor.EndCaret) : new Range(-1, -1);

            while (true) {
                IEnumerable<KeyValuePair<Range, bool>> enumerable = dirtyRanges.Where(p => p.Value);
                if (!enumerable.Any())
                    break;

                var key = enumerable.First().Key;
                var queryRange = new Range(editor.ScriptAnalysis.WordBegin(new Caret(key.Begin, 0)).EditIndex, editor.ScriptAnalysis.WordEnd(new Caret(key.End, 0)).EditIndex);

                Set(queryRange, SpellCheckResult.Correct);

                int start = queryRange.Begin;
                int end = queryRange.End;

                string changedWord = null;
                SpellCheckResult result;

                while (!checker.CheckString(content, ref start, ref end, ref changedWord, out result)) {
                    // Pieces that overlap a span style with a non-empty VariableName are recorded
                    // as correct.
                    var unknown = editor.Document.GetSpanStyles(new Range(start, end)).Any(pair => !string.IsNullOrEmpty(pair.Value.VariableName));
                    if (result != SpellCheckResult.Correct && unknown) {
                        result = SpellCheckResult.Correct;
                    }

                    Set(new Range(start, end), result);
                    start = end;
                    end = queryRange.End;
                }
            }
            return new KeyValuePair<Range, string>();
        }

        /// <summary>
        /// Checks only the word around caret and leaves both maps untouched. It returns the range
        /// and replacement word for AutoChangeWord or ConditionallyChangeWord results, and a
        /// default pair with a null word otherwise.
        /// </summary>
        public KeyValuePair<Range, string> FindAutoChangedWord(ISpellChecker checker, int caret) {
            var content = base.Content.Text;

            var queryRange = new Range(editor.ScriptAnalysis.WordBegin(new Caret(caret, 0)).EditIndex,
               editor.ScriptAnalysis.WordEnd(new Caret(caret, 0)).EditIndex);
            int start = queryRange.Begin;
            int end = queryRange.End;

            string changedWord = null;
            SpellCheckResult result;

            if (!checker.CheckString(content, ref start, ref end, ref changedWord, out result)) {
                Range changedWordRange = new Range(start, end);
                //we only need to replace it if it has changed
                if (result == SpellCheckResult.AutoChangeWord || result == SpellCheckResult.ConditionallyChangeWord) {
                    return new KeyValuePair<Range, string>(changedWordRange, changedWord);
                }
            }
            return new KeyValuePair<Range, string>();
        }
    }
}
