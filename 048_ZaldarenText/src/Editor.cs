/*
 * Wraps one writable document with a caret pair, an undo stack, a script analysis of the text and
 * a clipboard, and turns key presses, deletions, pastes and style toggles into document edits.
 * Nearly every edit or caret move is routed through changeStack.Apply with a ChangeTag and an
 * action name. The same stack is handed to the document, so document edits and caret moves share
 * one undo history. Each document change raises Changed, which rebuilds ScriptAnalysis and resets
 * the caret insert style. Caret setters clamp against that analysis, snap around boxed spans,
 * record an undo step and raise CaretChanged. Auto-replacement inserts the plain character first
 * and then replaces it in a second change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Undo;
using FlowDirection = Zaldaren.Enums.FlowDirection;

namespace Zaldaren.Text
{
    public class Editor : IEditor
    {
        /// <summary>
        /// Produces ScriptAnalysis from the document text; replaced through UpdateScriptAnalyzer,
        /// which rebuilds the analysis straight away.
        /// </summary>
        private IScriptAnalyzer scriptAnalyzer;
        private readonly IClipboard clipboard;
        /// <summary>
        /// The document is built over this same stack, so its edits and the editor's caret moves
        /// land in one undo history.
        /// </summary>
        private readonly IChangeStack<ChangeTag> changeStack;
        private readonly IWritableDocument document;
        /// <summary>
        /// Owned by the editor: disposed in Dispose(bool) and whenever the ThemeStyle setter
        /// replaces it with a different instance.
        /// </summary>
        private DynamicBlockStyleBase themeStyle;
        /// <summary>
        /// Used only by Paste, to turn textual variables in pasted text back into boxed spans.
        /// </summary>
        private readonly Func<string, VariableReplacement> getVariableReplacement;
        private IFontCache fontCache;
        private IColorFactory colorFactory;
        /// <summary>
        /// Changing it raises CaretChanged with unchanged carets, so listeners see a
        /// visibility-only change.
        /// </summary>
        private bool caretIsVisible = false;
        private bool disposed = false;
        private bool disposing = false;
        /// <summary>
        /// Style that the next inserted content is wrapped in. It is recomputed from the text under
        /// the caret after each caret set and document change, and stacked onto by
        /// Apply(ISpanStyle) when nothing is selected.
        /// </summary>
        private ISpanStyle caretInsertSpanStyle = SpanStyles.None;

        /// <summary>
        /// Longest gap allowed between typing changes for TypingChange to reuse the previous Typing
        /// tag; starts at the five-second default.
        /// </summary>
        public TimeSpan TypingUndoGroupingDelay { get; set; }

        public bool AutoReplaceSmartQuotes { get; set; }

        public bool AutoReplaceEmDash { get; set; }

        public bool AutoReplaceEllipsis { get; set; }

        /// <summary>
        /// Rebuilt after every document change; all caret clamping, navigation and word logic reads
        /// it, so it is never null after construction.
        /// </summary>
        public IScriptAnalysis ScriptAnalysis { get; private set; }

        private static readonly TimeSpan DefaultTypingUndoGroupingDelay =
            TimeSpan.FromSeconds(5.0);

        /// <summary>
        /// Zero or less disables the limit; only Insert(IContent) checks it.
        /// </summary>
        public int MaxLength { get; set; } = 0;

        /// <summary>
        /// Order matters: the document must exist before the Changed subscription, and
        /// UpdateScriptAnalysis runs last so ScriptAnalysis is set before any caret call
        /// dereferences it. BeginCaret and EndCaret keep their default values until the first
        /// SetCaret.
        /// </summary>
        public Editor(IScriptAnalyzer scriptAnalyzer,
                      IClipboard clipboard,
                      DynamicBlockStyleBase themeStyle,
                      Func<string, VariableReplacement> getVariableReplacement)
        {
            this.TypingUndoGroupingDelay =
                Editor.DefaultTypingUndoGroupingDelay;

            this.scriptAnalyzer = scriptAnalyzer;
            this.clipboard = clipboard;
            this.fontCache = DefaultFontCache.Instance;
            this.colorFactory = DefaultColorFactory.Instance;

            this.changeStack = new ChangeStack<ChangeTag>();

            this.document = new Document(this.changeStack, themeStyle);
            this.themeStyle = themeStyle;

            this.getVariableReplacement = getVariableReplacement;

            // From here on every document edit rebuilds the analysis and refreshes the caret
            // insert style through OnDocumentChanged.
            this.document.Changed += this.OnDocumentChanged;

            // Needed because the document change handler has not fired yet and ClampCaret
            // dereferences ScriptAnalysis.
            this.UpdateScriptAnalysis();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Standard dispose pattern. The finalizer passes false, so only the flag is set there;
        /// managed members are released only on an explicit Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The disposing flag stops a re-entrant call from disposing the same members again
            // while the first call is still running.
            if (!this.disposed && !this.disposing)
            {
                this.disposing = true;
                try
                {
                    if (disposing)
                    {
                        if (this.ScriptAnalysis !=
                               null)
                        {
                            this.ScriptAnalysis
                                .Dispose();
                            this.ScriptAnalysis =
                                null;
                        }

                        if (
                            this.themeStyle !=
                               null)
                        {
                            this.themeStyle.
                                Dispose();
                            this.themeStyle =
                                null;
                        }
                    }
                }
                finally
                {
                    this.disposing = false;
                }
            }
            // Set outside the guard, so a finalizer call also marks the editor disposed.
            this.disposed = true;
        }

        /// <summary>
        /// Finalizer path; managed members are not touched here.
        /// </summary>
        ~Editor() => this.Dispose(false);

        public IWritableDocument Document => this.document;

        /// <summary>
        /// Replacing the theme disposes the old instance unless the same reference is set again.
        /// The new one is then pushed into the document.
        /// </summary>
        public DynamicBlockStyleBase ThemeStyle
        {
            get => this.themeStyle;

            set
            {
                // Example: assigning the current theme object again skips Dispose, so the instance
                // stays usable.
                if (this.themeStyle != null &&
                    !ReferenceEquals(
                        this.themeStyle,
                        value))
                {
                    this.themeStyle.Dispose();
                }

                this.themeStyle = value;
                this.document.SetThemeStyle(this.themeStyle);
            }
        }


        public ISpanStyle CaretInsertSpanStyle => this.caretInsertSpanStyle;

        public IFontCache FontCache
        {
            get => this.fontCache;

            set => this.fontCache = value;
        }

        public IColorFactory ColorFactory
        {
            get => this.colorFactory;

            set => this.colorFactory = value;
        }

        public ITextStyleFactory TextStyleFactory { get; set; }

        public Caret BeginCaret { get; private set; }

        public Caret EndCaret { get; private set; }

        /*
         * Caret visiblity is made false during drag selections but there is 
         * no practical (or efficient) way to stop the underlying 
         * RichTextBoxEx blinking the caret during a move. Even ignoring calls
         * to create/show the caret doesn't work.
         *
         * To counter this I us the below CaretIsVisible.
         *
         * It is set to false during drag only and upon mouse up the real
         * visibility restored.
         *
         * The consequence is that the caret never shows during a move. This
         * prevents the flicker during moves.
         */
        public bool CaretIsVisible
        {
            get => this.caretIsVisible;

            set
            {
                // Event fires only on an actual change. The new and old carets passed are
                // identical, so only the visibility flag differs.
                if (this.caretIsVisible != value)
                {
                    this.caretIsVisible = value;
                    this.FireCaretChanged(
                        this.BeginCaret,
                        this.EndCaret,
                        this.BeginCaret,
                        this.EndCaret,
                        this.CaretIsVisible);
                }
            }
        }

        /// <summary>
        /// Everything runs inside one Delete-tagged change named "Clear". That includes the nested
        /// changes made by SelectAll and Delete, the span style reset at the empty range, and
        /// clearing the pending insert style.
        /// </summary>
        public void Clear()
        {
            this.changeStack.Apply(
                undoSteps =>
                {
                    this.SelectAll();
                    this.Delete();
                    // The document is empty at this point, so a zero-length range is the only
                    // range left to reset.
                    this.Document.ResetSpanStyle(
                        new Range(0, 0),
                        false);
                    this.caretInsertSpanStyle = SpanStyles.None;
                },
                new ChangeTag(ChangeType.Delete),
                "Clear",
                true);
        }

        /// <summary>
        /// Central caret setter used by every navigation and selection method; caret changes made
        /// through it are recorded on the change stack.
        /// </summary>
        public void SetCaret(Caret begin, Caret end)
        {

            // Clamping first keeps both carets inside the analysed text and off invalid block-end
            // edges before any comparison.
            begin = this.ClampCaret(begin);
            end = this.ClampCaret(end);

            // A move that changes nothing adds no undo entry; listeners are told through
            // CaretChangeNotPossible instead.
            if (this.BeginCaret == begin &&
                this.EndCaret == end)
            {
                this.CaretChangeNotPossible?.Invoke(
                    this,
                    null);
                return;
            }

            // May move one or both carets so that a boxed span is entered, skipped or selected as
            // a whole.
            this.FixCarets(ref begin, ref end);

            // When undo history exists, the caret move reuses the top entry's tag and action name;
            // only with an empty history does it get its own Caret tag named "Move Caret".
            var tag = this.changeStack.CanUndo
                ? this.changeStack.PeekUndoTag
                : new ChangeTag(ChangeType.Caret);

            var actionName = this.changeStack.CanUndo
                ? this.changeStack.UndoActionName
                : "Move Caret";

            this.changeStack.Apply(
                undoSteps =>
                {
                    // Captured inside the change, so the undo step restores the carets as they
                    // were when the change ran.
                    var previousBeginCaret = this.BeginCaret;
                    var previousEndCaret = this.EndCaret;

                    this.SetCaretInternal(
                        begin,
                        end);

                    // Restores through SetCaretInternal, which skips clamping and snapping, so
                    // undo returns the exact previous positions.
                    undoSteps.Add(
                        () =>
                        {
                            this.SetCaretInternal(
                                previousBeginCaret,
                                previousEndCaret);
                        });
                },
                tag,
                actionName,
                true);
        }

        /// <summary>
        /// Snaps proposed carets around boxed spans. The proposed carets are compared with the
        /// current ones to tell whether the user moved left or right, then handed to the
        /// single-span or mixed-span rule.
        /// </summary>
        private void FixCarets(ref Caret beginCaret, ref Caret endCaret)
        {
            // we don't fix carets if at the start or end of doc

            var editAtStart =
                beginCaret.EditIndex == 0 &&
                endCaret.EditIndex == document.Content.Length;

            // editAtStart really matches a whole-document selection (begin 0, end at length), and
            // editAtEnd matches a collapsed caret at the end.
            var editAtEnd =
                beginCaret.EditIndex == document.Content.Length &&
                endCaret.EditIndex == document.Content.Length;

            // Example: in a 10-character document, carets 0 and 10 or 10 and 10 are left
            // untouched, so SelectAll and CaretToEnd are never snapped.
            if (editAtStart || editAtEnd)
            {
                return;
            }

            // SpanAt also returns, through the out parameter, the edit index where the found span
            // starts.
            var beginSpan =
                this.document.Content.SpanAt(
                    beginCaret.EditIndex,
                    out var beginSpanIndex);

            var endSpan =
                this.document.Content.SpanAt(
                    endCaret.EditIndex,
                    out var endSpanIndex);

            var beginBoxedSpan = beginSpan.IsBoxed()
                ? beginSpan
                : null;

            var endBoxedSpan = endSpan.IsBoxed()
                ? endSpan
                : null;

            if (beginBoxedSpan == null && endBoxedSpan == null)
            {
                return;
            }

            // Both flags can be true when the carets move in opposite directions. Both are false
            // when the edit indexes are unchanged.
            var movingLeft = beginCaret.EditIndex < this.BeginCaret.EditIndex ||
                endCaret.EditIndex < this.EndCaret.EditIndex;

            var movingRight = beginCaret.EditIndex > this.BeginCaret.EditIndex ||
                endCaret.EditIndex > this.EndCaret.EditIndex;

            // Both carets sit in the same span, and at least one of them is in a boxed span, so
            // that shared span is the boxed one.
            if (beginSpanIndex == endSpanIndex)
            {
                SetCaretsInBoxedSpanSelection(
                    ref beginCaret,
                    ref endCaret,
                    beginSpanIndex,
                    beginSpan,
                    movingLeft,
                    movingRight);
            }
            else
            {
                SetCaretsInMixedSpanSelection(
                    ref beginCaret,
                    ref endCaret,
                    beginBoxedSpan,
                    beginSpanIndex,
                    endBoxedSpan,
                    endSpanIndex,
                    movingRight,
                    movingLeft);
            }
        }

        /// <summary>
        /// Handles carets that both fall inside one boxed span; beginEdit and endEdit are that
        /// span's start and end.
        /// </summary>
        private void SetCaretsInBoxedSpanSelection(
            ref Caret beginCaret,
            ref Caret endCaret,
            int beginSpanIndex,
            ISpan beginSpan,
            bool movingLeft,
            bool movingRight)
        {
            var beginEdit = beginSpanIndex;
            var endEdit = beginEdit + beginSpan.Length;

            // Collapsed caret: moving left lands on the span start, while moving right toggles
            // between the span's two edges. With neither flag set, the carets are left as
            // proposed.
            if (beginCaret.Equals(endCaret))
            {
                if (movingLeft)
                {
                    SetCarets(
                        ref beginCaret,
                        beginEdit,
                        ref endCaret,
                        beginEdit);
                }
                else if (movingRight)
                {
                    // Example: a boxed span at 4 with length 3 covers [4,7). Moving right from a
                    // caret at 4 lands at 7; moving right from a caret at 3 lands at 4.
                    var newCaretCharacterIndex
                        = this.BeginCaret.CharacterIndex == beginEdit
                            ? endEdit
                            : beginEdit;

                    SetCarets(
                        ref beginCaret,
                        newCaretCharacterIndex,
                        ref endCaret,
                        newCaretCharacterIndex);
                }
            }
            else
            {
                if (movingLeft)
                {
                    // Expanding selection on left toward start of 
                    // boxed span, extending to end of boxed span 
                    // if not yet there, then toggling to start.
                    // relax if at end of block

                    var eitherCaretMovedInBoxedSpan =
                        Math.Max(
                            endCaret.EditIndex,
                            beginCaret.EditIndex)
                        <=
                        (this.document.Content.IsBlockEnd(
                        endEdit)
                        ?  endEdit - 1
                        : endEdit);

                    // Example: span [4,7) not at a block end, selection begin 2 end 6 moving left.
                    // The larger caret is 6, which is at most 7, so both carets collapse to 4. If
                    // 7 were a block end, the bound would be 6.
                    if (eitherCaretMovedInBoxedSpan)
                    {
                        SetCarets(
                            ref beginCaret,
                            beginEdit,
                            ref endCaret,
                            beginEdit);
                        return;
                    }
                }

                if (movingRight)
                {
                    // Expanding selection to right toward end of 
                    // boxed span, toggling to start of boxed span 
                    // if not yet there.

                    var eitherCaretMovedInBoxedSpan =
                        Math.Min(
                            beginCaret.CharacterIndex,
                            endCaret.CharacterIndex)
                        >
                        beginEdit;

                    // Example: span [4,7) with selection carets 5 and 6 moving right. The smaller
                    // index is 5, which is greater than 4, so both carets collapse to 7. With a
                    // caret at 4 or before, the whole span [4,7) is selected below.
                    if (eitherCaretMovedInBoxedSpan)
                    {
                        SetCarets(
                            ref beginCaret,
                            endEdit,
                            ref endCaret,
                            endEdit);
                        return;
                    }
                }

                // Otherwise select the whole boxed span
                SetCarets(
                    ref beginCaret,
                    beginEdit,
                    ref endCaret,
                    endEdit);
            }
        }

        /// <summary>
        /// Handles carets in different spans where at least one span is boxed; the final SetCarets
        /// call writes beginEdit and endEdit.
        /// </summary>
        private static void SetCaretsInMixedSpanSelection(
            ref Caret beginCaret,
            ref Caret endCaret,
            ISpan beginBoxedSpan,
            int beginSpanIndex,
            ISpan endBoxedSpan,
            int endSpanIndex,
            bool movingRight,
            bool movingLeft)
        {
            // A begin caret inside a boxed span is pulled back to that span's start, so the
            // selection never starts halfway through a box.
            var beginEdit = beginBoxedSpan == null
                ? beginCaret.EditIndex
                : beginSpanIndex;

            // Stays at the end caret's own index unless the last case of the boxed-end branch
            // moves it.
            var endEdit = endCaret.EditIndex;

            if (endBoxedSpan != null)
            {
                // selection spans multiple spans, including a boxed span
                // make sure boxed span fully selected
                var endSpanIndex2 = endSpanIndex + endBoxedSpan.Length;

                // Example for the last case: boxed span [10,14), begin 2 not boxed, end caret
                // moving right from 11 to 12. The selection is forward, so the first condition
                // fails, movingLeft is false and 12 is not 10. endEdit therefore becomes 14, and
                // the final call yields carets 2 and 14.
                if
                (
                    beginCaret.CharacterIndex > endCaret.CharacterIndex &&
                    endCaret.CharacterIndex > endSpanIndex &&
                        movingRight
                )
                {
                    // caret in middle of end boxed span in reverse selection 
                    // so extend selection to end of boxed span
                    SetCarets(
                        ref beginCaret,
                        beginEdit,
                        ref endCaret,
                        endSpanIndex2);
                }
                else if (movingLeft)
                {
                    // moving left
                    SetCarets(
                        ref beginCaret,
                        beginEdit,
                        ref endCaret,
                        endSpanIndex);
                }
                else if (endCaret.CharacterIndex == endSpanIndex)
                {
                    // boxed span fully incorporated so exit
                    return;
                }
                else
                {
                    // adjust to start or end of boxed object 
                    endEdit =
                        endCaret.CharacterIndex > beginCaret.CharacterIndex
                        ? endSpanIndex2
                        : endSpanIndex;
                }
            }
            else
            {
                // Set when the begin caret lands exactly on an edge of its boxed span. The method
                // then returns, leaving the proposed carets unsnapped.
                var movingIntoBeginBoxedSpan = false;

                if (movingLeft)
                {
                    // The first test compares against the start of whatever span the begin caret
                    // is in; it does not require that span to be boxed.
                    if (beginCaret.CharacterIndex == beginSpanIndex ||
                            (beginBoxedSpan != null &&
                            beginCaret.EditIndex ==
                            (beginSpanIndex + beginBoxedSpan.Length)))
                    {
                        movingIntoBeginBoxedSpan = true;
                    }
                }
                else if (movingRight &&
                        beginBoxedSpan != null &&
                        (beginCaret.EditIndex ==
                            (beginSpanIndex + beginBoxedSpan.Length) ||
                        beginCaret.EditIndex == beginSpanIndex))
                {
                    movingIntoBeginBoxedSpan = true;
                }

                // Returning here skips the final SetCarets, so beginEdit's snap to the span start
                // is not applied either.
                if (movingIntoBeginBoxedSpan)
                {
                    return;
                }
            }

            SetCarets(
                ref beginCaret,
                beginEdit,
                ref endCaret,
                endEdit);
        }

        /// <summary>
        /// Writes the two indexes while keeping the selection's direction.
        /// </summary>
        private static void SetCarets(
            ref Caret beginCaret,
            int beginIndex,
            ref Caret endCaret,
            int endIndex)
        {
            // Example: current carets are begin 9 and end 3 (a reverse selection) and the new
            // indexes are 4 and 7. They are swapped, so begin becomes 7 and end becomes 4.
            if (beginCaret.EditIndex > endCaret.EditIndex &&
                beginIndex < endIndex)
            {
                var tmp = beginIndex;
                beginIndex = endIndex;
                endIndex = tmp;
            }

            // Trailing is cleared on both carets, so each sits at the start of its character
            // index.
            beginCaret.CharacterIndex = beginIndex;
            beginCaret.Trailing = 0;
            endCaret.CharacterIndex = endIndex;
            endCaret.Trailing = 0;
        }

        /// <summary>
        /// Limits a caret to the analysis's begin and end carets and moves it off an invalid edge
        /// at a block end.
        /// </summary>
        public Caret ClampCaret(Caret caret)
        {
            // Anything at or before the first caret position returns that caret, whatever its
            // Trailing was.
            var minCaret = this.ScriptAnalysis.BeginCaret();
            if (caret <= minCaret)
            {
                return minCaret;
            }

            var maxCaret = this.ScriptAnalysis.EndCaret();
            if (maxCaret <= caret)
            {
                return maxCaret;
            }

            // at end of block handling
            if (this.document.Content.IsBlockEnd(caret.CharacterIndex))
            {
                // At a block end, a leading caret switches to its trailing form only when that
                // form is not also a block end. A trailing caret is always pulled back to its
                // leading form.
                if (caret.IsLeading)
                {
                    var trailingCaret = this.ScriptAnalysis.ToTrailing(
                        caret);
                    if (!this.document.Content.IsBlockEnd(
                        trailingCaret.CharacterIndex))
                    {
                        caret = trailingCaret;
                    }
                }
                else
                {
                    caret = this.ScriptAnalysis.ToLeading(caret);
                }
            }

            return caret;
        }

        /// <summary>
        /// Sets the carets without clamping, snapping or recording undo. Used both by SetCaret's
        /// change and by its undo step.
        /// </summary>
        private void SetCaretInternal(
            Caret begin,
            Caret end)
        {
            var previousBeginCaret = this.BeginCaret;
            var previousEndCaret = this.EndCaret;

            this.BeginCaret = begin;
            this.EndCaret = end;

            // Resets the pending insert style to the style under the new position, so a style
            // stacked by Apply without a selection is dropped when the caret moves.
            this.caretInsertSpanStyle = this.CaretSpanStyle;

            this.FireCaretChanged(
                this.BeginCaret,
                this.EndCaret,
                previousBeginCaret,
                previousEndCaret,
                this.CaretIsVisible);
        }

        /// <summary>
        /// Collapses the selection onto one caret.
        /// </summary>
        public void SetCaret(Caret caret) => this.SetCaret(caret, caret);

        /// <summary>
        /// Returns true with the span's full edit range when the clamped caret lies in a boxed
        /// span; otherwise returns false with an empty 0..0 range.
        /// </summary>
        public bool IsCaretInsideBoxedSpan(
            Caret caret,
            out Range spanRange)
        {
            var clampedCaret = this.ClampCaret(caret);

            var span = this.document.Content.SpanAt(
                clampedCaret.CharacterIndex,
                out var spanIndex);

            if (span != null &&
                span.IsBoxed())
            {
                spanRange = new Range(
                    spanIndex,
                    spanIndex + span.Length);
                return true;
            }
            // The out parameter must be assigned on every path, so the non-boxed case reports an
            // empty range.
            spanRange = new Range(
                0,
                0);
            return false;
        }

        /// <summary>
        /// moveBegin true collapses both carets onto the new one; false keeps BeginCaret as the
        /// anchor and extends the selection.
        /// </summary>
        public void SetCaret(
            Caret caret,
            bool moveBegin) => this.SetCaret(
                moveBegin
                    ? caret
                    : this.BeginCaret,
                caret);

        /// <summary>
        /// reverse puts BeginCaret at range.End and EndCaret at range.Begin, so the active end ends
        /// up at the range start. The carets carry only a character index, so Trailing is zero.
        /// </summary>
        public void SetSelection(
            Range range,
            bool reverse = false) => this.SetCaret(
            new Caret { CharacterIndex = reverse ? range.End : range.Begin },
            new Caret { CharacterIndex = reverse ? range.Begin : range.End });

        /// <summary>
        /// Example: selection 3..8 with a plain (moveBegin) advance collapses to 8 instead of
        /// stepping from EndCaret. Without a selection, or when extending, it steps one position
        /// past EndCaret.
        /// </summary>
        public void AdvanceCaret(bool moveBegin)
        {
            var newEndCaret = moveBegin && this.HasSelection()
                ? new Caret { CharacterIndex = this.SelectionRange().End }
                : this.ScriptAnalysis.Advance(this.EndCaret);
            this.SetCaret(newEndCaret, moveBegin);
        }

        /// <summary>
        /// Mirror of AdvanceCaret: a plain retire with a selection collapses to the selection
        /// start.
        /// </summary>
        public void RetireCaret(bool moveBegin)
        {
            var newEndCaret = moveBegin && this.HasSelection()
                ? new Caret { CharacterIndex = this.SelectionRange().Begin }
                : this.ScriptAnalysis.Retire(this.EndCaret);
            this.SetCaret(newEndCaret, moveBegin);
        }

        /// <summary>
        /// Word, home and end moves all start from EndCaret, the active end of the selection.
        /// </summary>
        public void AdvanceCaretByWord(bool moveBegin) =>
            this.SetCaret(
                this.ScriptAnalysis.AdvanceByWord(this.EndCaret),
                moveBegin);

        public void RetireCaretByWord(bool moveBegin) =>
            this.SetCaret(
                this.ScriptAnalysis.RetireByWord(this.EndCaret),
                moveBegin);

        public void CaretToHome(bool moveBegin) =>
            this.SetCaret(
                this.ScriptAnalysis.BeginCaret(),
                moveBegin);

        public void CaretToEnd(bool moveBegin) =>
            this.SetCaret(
                this.ScriptAnalysis.EndCaret(),
                moveBegin);

        /// <summary>
        /// Selects from the analysis's first to its last caret. FixCarets leaves this pair
        /// untouched.
        /// </summary>
        public void SelectAll() =>
            this.SetCaret(
                this.ScriptAnalysis.BeginCaret(),
                this.ScriptAnalysis.EndCaret());

        /// <summary>
        /// Collapses onto the active end rather than the anchor.
        /// </summary>
        public void SelectNone() => this.SetCaret(this.EndCaret);

        /// <summary>
        /// Empty documents are skipped because the word lookup needs at least one character.
        /// </summary>
        public void SelectWord()
        {
            if (this.document.Content.Length == 0)
            {
                return;
            }

            // The end is taken past the word end to the next word's start, so the following space
            // is included in the selection.
            this.SetCaret(
                this.WordBegin(),
                this.ScriptAnalysis.NextWordBegin(this.WordEnd()));
        }

        /// <summary>
        /// Expands the caret range to whole blocks and places both carets on block boundaries with
        /// Trailing zero.
        /// </summary>
        public void SelectParagraph()
        {
            if (this.document.Content.Length == 0)
            {
                return;
            }

            var range = this.document.Content.ExpandToBlock(
                new Range(
                    this.BeginCaret.EditIndex,
                    this.EndCaret.EditIndex));

            this.SetCaret(
                new Caret(
                    range.Begin,
                    0),
                new Caret(
                    range.End,
                    0));
        }

        /// <summary>
        /// Word range around an arbitrary caret pair, built from the same WordBegin and WordEnd
        /// rules as the current selection uses.
        /// </summary>
        public Range GetWordRange(
            Caret beginCaret,
            Caret endCaret) => new Range(
                this.WordBegin(beginCaret, endCaret).EditIndex,
                this.WordEnd(beginCaret, endCaret).EditIndex);

        private Caret WordBegin() => this.WordBegin(
            this.BeginCaret,
            this.EndCaret);

        private Caret WordEnd() => this.WordEnd(
            this.BeginCaret,
            this.EndCaret);

        private Caret WordBegin(
            Caret beginCaret,
            Caret endCaret)
        {
            // Caret comparison picks the earlier caret, so a reverse selection uses its end caret
            // here.
            var caret = beginCaret <= endCaret
                ? beginCaret
                : endCaret;

            // If caret is outside of the string or in white space, the current
            // position is considered the previous word
            if (caret.CharacterIndex >= this.ScriptAnalysis.CharCount ||
                this.ScriptAnalysis.IsWhiteSpace(
                    caret.CharacterIndex))
            {
                return caret;
            }

            // If the caret is in the middle of a word, move it to the front
            // of the word.
            if (beginCaret.CharacterIndex == endCaret.CharacterIndex)
            {
                caret.Trailing = 0;
            }

            return this.ScriptAnalysis.WordBegin(caret);
        }

        private Caret WordEnd(
            Caret beginCaret,
            Caret endCaret)
        {
            // Uses the later caret; a caret past the text or on whitespace is returned as it is.
            var caret
                = beginCaret <= endCaret
                    ? endCaret
                    : beginCaret;
            if (caret.CharacterIndex >= this.ScriptAnalysis.CharCount ||
                this.ScriptAnalysis.IsWhiteSpace(caret.CharacterIndex))
            {
                return caret;
            }

            // If the caret is in the middle of a word, move it to the end
            // of this word.  The point begins at its leading edge, so move
            // it past it's trailing edge.
            if (beginCaret.CharacterIndex == endCaret.CharacterIndex)
            {
                caret.Trailing = 0;
                caret = this.ScriptAnalysis.Advance(caret);
            }

            return this.ScriptAnalysis.WordEnd(caret);
        }

        /// <summary>
        /// Only the forward whole-document selection (begin 0, end at CharCount) toggles off.
        /// Example: in a 20-character document, carets 0 and 20 collapse to 20, while carets 20 and
        /// 0 reselect everything.
        /// </summary>
        public void ToggleSelectAll()
        {
            if (this.BeginCaret.EditIndex == 0 &&
                this.EndCaret.EditIndex ==
                this.ScriptAnalysis.CharCount
                )
            {
                this.SelectNone();
                return;
            }

            this.SelectAll();
        }

        public event EventHandler<CaretChangedEventArgs> CaretChanged;
        public event EventHandler CaretChangeNotPossible;

        /// <summary>
        /// Null when nothing is selected.
        /// </summary>
        protected IContent SelectedContent => this.HasSelection()
            ? this.document.Content.Sub(this.SelectionRange())
            : null;

        /// <summary>
        /// Index of the character whose style counts as "at the caret".
        /// </summary>
        protected int CaretStyleIndex
        {
            get
            {
                // With a selection, the style of its first character is used.
                if (this.HasSelection())
                {
                    return this.SelectionRange().Begin;
                }

                var index = this.BeginCaret.EditIndex;
                var charCount = this.document.Content.Length;
                // A caret at or past the end uses the end index; in an empty document that is 0.
                if (charCount <= index)
                {
                    return charCount;
                }

                // At a block start there is no earlier character in the block, so the character at
                // the caret is used.
                if (this.document.Content.IsBlockStart(index))
                {
                    return index;
                }

                // Otherwise the character just before the caret is used. Example: a caret at 5
                // mid-block takes the style of character 4, so typing continues the preceding
                // style.
                return index - 1;
            }
        }

        /// <summary>
        /// Span and block styles are both read at CaretStyleIndex.
        /// </summary>
        protected ISpanStyle CaretSpanStyle => this.document.Content
            .SpanStyleAt(this.CaretStyleIndex);

        private IBlockStyle CaretBlockStyle => this.document.Content
            .BlockStyleAt(this.CaretStyleIndex);

        /// <summary>
        /// Falls back from the caret's block to the theme and then to the enum's default value.
        /// </summary>
        public FlowDirection BlockFlowDirectionAtCaret =>
            this.CaretBlockStyle.FlowDirection ??
            this.Document.ThemeStyle.FlowDirection ?? default;

        /// <summary>
        /// Decides an opening quote from BeginCaret, which is read before the quote is inserted.
        /// </summary>
        private bool ShouldInsertLeftQuote(
            Caret caret)
        {
            // At the start of the document or of a line, an opening quote is always used.
            if (this.IsStartOfLine(caret))
            {
                return true;
            }

            // Otherwise an opening quote is used only at a word start that is not also a word end.
            return
                this.ScriptAnalysis.IsWordBegin(
                    caret)
                    &&
                    !this.ScriptAnalysis.IsWordEnd(
                        caret);
        }

        /// <summary>
        /// Both '\n' and '\r' count as line starts; BreakBlock inserts '\r' for a soft break.
        /// </summary>
        private bool IsStartOfLine(Caret caret)
        {
            var editIndex = caret.EditIndex;
            if (editIndex == 0)
            {
                return true; // Start of document
            }

            // Safe to index here because editIndex is at least 1.
            var previousChar = this.Document.Content.Text[editIndex - 1];
            return previousChar == '\n' || previousChar == '\r';
        }

        /// <summary>
        /// The quote direction is chosen before anything is inserted, then applied in two separate
        /// changes.
        /// </summary>
        private void InsertSmartDoubleQuote()
        {
            // Opening quote at a line or word start, closing quote otherwise.
            char smartQuote = this.ShouldInsertLeftQuote(this.BeginCaret)
                ? '“'
                : '”';

            // Insert the new string
            changeStack.Apply(
                _ =>
                {
                    this.Insert(
                        new StringContent(new string('"', 1)),
                        InsertionStyleInheritance.FromPrevious);
                },
                new ChangeTag(ChangeType.Insert),
                "Insert",
                false);

            // Selects the straight quote just typed (caret minus one up to the caret) and replaces
            // it. Insert deletes the selection before inserting the curly quote.
            changeStack.Apply(
                _ =>
                {
                    this.SetSelection(
                        new Range(
                            this.BeginCaret.EditIndex - 1,
                            this.BeginCaret.EditIndex),
                        false);

                    this.Insert(
                        new StringContent(
                            new string(smartQuote, 1)),
                        InsertionStyleInheritance.FromPrevious);
                },
                new ChangeTag(ChangeType.Insert),
                "Insert",
                false);
        }

        /// <summary>
        /// Same two-change sequence as the double-quote case, using single curly quotes.
        /// </summary>
        private void InsertSmartSingleQuote()
        {
            char smartQuote = this.ShouldInsertLeftQuote(this.BeginCaret)
                ? '‘'
                : '’';

            // First change: insert the plain apostrophe at the caret.
            this.changeStack.Apply(
                _ =>
                {
                    this.Insert(
                        new StringContent(new string('\'', 1)),
                        InsertionStyleInheritance.FromPrevious);
                },
                new ChangeTag(ChangeType.Insert),
                "Insert",
                false);

            this.changeStack.Apply(
                _ =>
                {
                    this.SetSelection(
                        new Range(
                            this.BeginCaret.EditIndex - 1,
                            this.BeginCaret.EditIndex),
                        false);

                    this.Insert(
                        new StringContent(
                            new string(smartQuote, 1)),
                        InsertionStyleInheritance.FromPrevious);
                },
                new ChangeTag(ChangeType.Insert),
                "Insert",
                false);
        }

        /// <summary>
        /// Inserts the dot, then collapses a run of three dots ending at the caret into one
        /// ellipsis character.
        /// </summary>
        private void InsertEllipsis()
        {
            changeStack.Apply(
                _ =>
                {
                    this.Insert(
                        new StringContent(new string('.', 1)),
                        InsertionStyleInheritance.FromPrevious);
                },
                new ChangeTag(ChangeType.Insert),
                "Insert",
                false);

            // Example: text "ab.." with the caret at 4; typing '.' gives "ab..." with the caret at
            // 5. Substring(2, 3) is "...", so range 2..5 is replaced and the text becomes "ab…".
            // The index check keeps Substring from starting before 0.
            if (this.BeginCaret.EditIndex >= 3 &&
                this.Document.Content.Text.Substring(
                    this.BeginCaret.EditIndex - 3,
                    3) == "...")
            {
                changeStack.Apply(
                    _ =>
                    {
                        // Replace the previous three dots with an ellipsis
                        this.SetSelection(
                            new Range(
                                this.BeginCaret.EditIndex - 3,
                                this.BeginCaret.EditIndex),
                            false);

                        this.Insert(
                            new StringContent(
                                new string('…', 1)),
                            InsertionStyleInheritance.FromPrevious);
                    },
                    new ChangeTag(ChangeType.Insert),
                    "Insert",
                    false);
            }
        }

        /// <summary>
        /// Scans back from the caret toward lineHomeCaret for the most recent hyphen. It then
        /// decides whether that hyphen, or a double hyphen, becomes an em dash, an en dash or stays
        /// unchanged.
        /// </summary>
        private void InsertDash(Caret lineHomeCaret)
        {
            var oldCaret = this.BeginCaret;

            // extract line to caret
            var range = new Range(
                lineHomeCaret.EditIndex,
                oldCaret.EditIndex);

            var text = this.Document.Content.Text;

            var end = range.End;

            // look for hyphen char
            var caret = oldCaret;
            bool firstCharFound = false;
            // First pass walks left until it meets a hyphen or reaches the line start, noting
            // whether any non-whitespace was passed.
            while (caret.CharacterIndex > range.Begin)
            {
                if (text[caret.CharacterIndex] == '-')
                {
                    break;
                }

                if (!char.IsWhiteSpace(
                    text[caret.CharacterIndex]))
                {
                    firstCharFound = true;
                }

                caret.CharacterIndex--;
            }

            // Stops when no non-whitespace character was passed before reaching the hyphen or the
            // line start.
            if (!firstCharFound ||
                caret.EditIndex < range.Begin)
            {
                // no non-white space chars found this line or hyphen not
                // found
                return;
            }

            // from hyphen find first non-white space char
            firstCharFound = false;
            // Second pass walks further left to the nearest letter or digit, which marks the start
            // of the text that is searched for the hyphen.
            while (caret.CharacterIndex >= range.Begin)
            {
                if (char.IsLetterOrDigit(
                    text[caret.CharacterIndex]))
                {
                    firstCharFound = true;
                    break;
                }

                caret.CharacterIndex--;
            }

            if (!firstCharFound ||
                caret.EditIndex < range.Begin)
            {
                // no character found before hyphen
                return;
            }

            // Span from that letter or digit up to the caret; the hyphen is searched for inside
            // it.
            var firstCharRange = new Range(
                caret.EditIndex,
                oldCaret.EditIndex);

            // find the following dash or hyphen
            var hyphenStart = text
                .IndexOf(
                    "-",
                    firstCharRange.Begin,
                    firstCharRange.Length,
                    StringComparison.CurrentCultureIgnoreCase);

            // hyphenStart > 0 keeps hyphenStart - 1 valid, and end > hyphenStart + 2 means two
            // characters follow the hyphen before the caret.
            if (hyphenStart > 0 &&
                end > hyphenStart + 2)
            {
                // there is at least a single character after the dash

                var doubleDash = text[hyphenStart + 1] == '-';

                // Three hyphens in a row are left as they are.
                if (doubleDash &&
                    text[hyphenStart + 2] == '-')
                {
                    return;
                }

                // Em dash: "--" between letters or digits. Example: after typing a space in
                // "a--b", the hyphen is at 1 and characters 0 and 3 are alphanumeric, so [1,3)
                // becomes '—' and the caret moves from 5 to 4.
                var emDash = doubleDash &&
                    char.IsLetterOrDigit(
                        text[hyphenStart - 1]) &&
                        char.IsLetterOrDigit(
                            text[hyphenStart + 2]);

                // En dash: whitespace just before the hyphen(s) or just after them.
                var enDash = !emDash &&
                    (char.IsWhiteSpace(
                        text[hyphenStart - 1])
                    ||
                    char.IsWhiteSpace(
                        text[
                            hyphenStart + (doubleDash ? 2 : 1)]))
                    ;

                // A word followed by "- " (for example "a- b") is left as a plain hyphen.
                if (enDash && !doubleDash &&
                    char.IsLetterOrDigit(
                        text[hyphenStart - 1]) &&
                        char.IsWhiteSpace(text[hyphenStart + 1]))
                {
                    return;
                }

                // Example: "a - b " has a single hyphen at 2 with a space at 1, so [2,3) becomes
                // '–' and the caret stays at 6.
                if (emDash || enDash)
                {
                    changeStack.Apply(
                        _ =>
                        {
                            // Replace with the new character
                            this.SetSelection(
                                new Range(
                                    hyphenStart,
                                    hyphenStart + (doubleDash ? 2 : 1)),
                                false);

                            this.Insert(
                                new StringContent(new string(
                                            emDash ? '—' : '–', 1)),
                                InsertionStyleInheritance.FromPrevious);

                            // Replacing "--" with one character shortens the text by one, so the
                            // caret goes back by one; a single hyphen keeps the caret in place.
                            this.SetSelection(
                                new Range(
                                    oldCaret.EditIndex -
                                        (doubleDash ? 1 : 0),
                                    oldCaret.EditIndex -
                                        (doubleDash ? 1 : 0)),
                                false);
                        },
                        new ChangeTag(ChangeType.Insert),
                        "Insert",
                        false);
                }
            }

        }

        /// <summary>
        /// Quick gate before InsertDash: reports whether any hyphen appears between the caret and a
        /// position one word back, or two words back when c is whitespace.
        /// </summary>
        private bool ShouldReplaceHyphens(
            char c)
        {
            var wordsCaret = this.ScriptAnalysis.RetireByWord(
                this.BeginCaret);

            if (char.IsWhiteSpace(c))
            {
                wordsCaret = this.ScriptAnalysis.RetireByWord(wordsCaret);
            }

            var rang = new Range(
                wordsCaret.EditIndex,
                this.BeginCaret.EditIndex);

            // Ordinal search for a plain hyphen in that text only.
            var contentText = this.document.Content.Sub(rang).Text;
            return contentText.Contains("-", StringComparison.Ordinal);
        }

        /// <summary>
        /// Inserts one typed character as a typing change, so nearby keystrokes can share an undo
        /// tag.
        /// </summary>
        public void Insert(char c)
        {
            // A lone high surrogate is held back and nothing is inserted until the next character
            // arrives.
            if (!this.insertedHighSurrogateChar.HasValue
                && char.IsHighSurrogate(c))
            {
                this.insertedHighSurrogateChar = c;
                return;
            }

            string insertText;
            // A held high surrogate plus this low surrogate are inserted together as one two-char
            // string.
            if (this.insertedHighSurrogateChar.HasValue
                && char.IsLowSurrogate(c))
            {
                insertText = new string(
                    new char[]
                    {
                        this.insertedHighSurrogateChar.Value,
                        c
                    });
            }
            else
            {
                insertText = new string(c, 1);
            }

            // Cleared on every non-held call; when the next character is not a low surrogate, the
            // held high surrogate is discarded and only c is inserted.
            this.insertedHighSurrogateChar = null;

            this.TypingChange(
                u => this.Insert(
                    new StringContent(insertText),
                    InsertionStyleInheritance.FromPrevious));
        }

        /// <summary>
        /// Pending high surrogate between two Insert(char) calls.
        /// </summary>
        private char? insertedHighSurrogateChar = null;

        /// <summary>
        /// Key handling order: auto-replacement or plain insert, then the hyphen check on the
        /// character just typed, then the word-typed notification. A character that is neither
        /// replaced nor allowed inserts nothing but still reaches both checks.
        /// </summary>
        public void OnKeyPress(char c, Caret lineHomeCaret)
        {
            if (this.AutoReplaceSmartQuotes && c == '"')
            {
                // Handle insertion of smart quote '”' or '“'
                this.InsertSmartDoubleQuote();
            }
            else if (this.AutoReplaceSmartQuotes && c == '\'')
            {
                // Handle insertion of smart quote '’' or '‘'
                this.InsertSmartSingleQuote();
            }
            else if (this.AutoReplaceEllipsis && c == '.')
            {
                // Handle insertion of ellipsis
                this.InsertEllipsis();
            }
            else if (Characters.IsAllowedCharacter(c))
            {
                this.Insert(c);
            }

            // Runs after the insert so InsertDash sees the new character in the text.
            this.CheckHyphens(c, lineHomeCaret);

            // Checked against the caret after insertion and any replacement.
            if (this.ScriptAnalysis.JustEndedWord(this.BeginCaret))
            {
                this.OnWordTyped();
            }
        }

        public event EventHandler<EventArgs> WordTyped;
        private void OnWordTyped()
        {
            if (this.WordTyped != null)
            {
                this.WordTyped.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Only a non-alphanumeric, non-hyphen character (such as a space or punctuation) can
        /// finish a dash pattern, and only when a hyphen lies within the last word or two.
        /// </summary>
        private void CheckHyphens(
            char lastChar,
            Caret lineHomeCaret)
        {
            // Do we need to convert a hyphen?
            if (this.AutoReplaceEmDash &&
                !char.IsLetterOrDigit(lastChar) &&
                !lastChar.Equals(
                    '-') && this.ShouldReplaceHyphens(lastChar))
            {
                this.InsertDash(lineHomeCaret);
            }
        }

        /// <summary>
        /// Images are inserted without inheriting styles from neighbouring text.
        /// </summary>
        public void Insert(
            Bitmap image) =>
            this.Insert(
                new ImageContent(image),
                InsertionStyleInheritance.None);

        /// <summary>
        /// Inserts content at EndCaret, replacing any selection, as one Insert change, and leaves
        /// the caret just after the new content.
        /// </summary>
        public void Insert(
            IContent content,
            InsertionStyleInheritance styleInhertance =
                InsertionStyleInheritance.None)
        {
            // When the limit is set and MigrationHelpers.IsFrameworkOrWindows() is true, content
            // that would push the document over it is rejected whole with a beep. The check uses
            // the full document length and does not subtract the selection.
            if (this.MaxLength > 0 &&
                content.Length + document.Content.Length > this.MaxLength &&
                MigrationHelpers.IsFrameworkOrWindows())
            {
                SystemSounds.Beep.Play();
                return;
            }
            // Captured before the change runs, so deleting the selection cannot alter which
            // pending style wraps the content.
            var applyContent = new StyledUnderContent(
                content,
                this.caretInsertSpanStyle);

            this.changeStack.Apply(
                _ =>
                {
                    if (this.HasSelection())
                    {
                        // If there is a selection delete it now
                        var sRange = this.SelectionRange();
                        // When the selection ends with a block break, the selection is shortened
                        // by one so the break survives. Example: forward selection 3..8 with '\n'
                        // at 7 moves EndCaret to 7, and only 3..7 is deleted.
                        if (this.Document.Content.Text[sRange.End - 1] == '\n')
                        {
                            if (this.BeginCaret >= this.EndCaret)
                            {
                                this.BeginCaret -= 1;
                            }
                            else if (this.EndCaret.CharacterIndex > 0)
                            {
                                this.EndCaret -= 1;
                            }
                        }
                        this.DeleteSelection();
                    }

                    // Read after the delete, so insertion happens where the removed range began.
                    var caret = this.EndCaret;
                    document.Insert(
                        new InsertionPoint(
                            caret.EditIndex,
                            styleInhertance),
                        applyContent,
                        this.TextStyleFactory,
                        null);

                    // The caret goes to the trailing form of the index just past the inserted
                    // content, clamped to the text.
                    this.SetCaret(
                        this.ScriptAnalysis.ToTrailingClamped(
                            caret.EditIndex + content.Length));
                },
                new ChangeTag(ChangeType.Insert),
                "Insert",
                false);
        }

        /// <summary>
        /// Forward delete as a typing change: a selection is removed whole, a caret on a boxed span
        /// removes the entire span, and otherwise one analysis step to the right is removed.
        /// </summary>
        public void Delete()
        {
            this.TypingChange(
                u =>
                {
                    if (this.HasSelection())
                    {
                        // If there is a selection, delete that instead
                        if (this.DeleteBoxedSelection())
                        {
                            // already deleted
                            return;
                        }

                        this.DeleteSelection();
                    }
                    else
                    {
                        var caret = this.EndCaret;

                        // At the end of the text there is nothing after the caret to delete.
                        if (caret.EditIndex ==
                            this.ScriptAnalysis.CharCount)
                        {
                            return;
                        }

                        if (this.DeleteBoxedSpan(
                            caret.EditIndex))
                        {
                            return;
                        }

                        // One analysis step rather than one char, so a multi-char cluster goes as
                        // a unit.
                        var nextCaret = this.ScriptAnalysis.Advance(caret);

                        var deleteRange = new Range(
                            caret.EditIndex,
                            nextCaret.EditIndex);

                        this.DeleteRange(
                            deleteRange,
                            CaretType.Leading);
                    }
                });
        }

        /// <summary>
        /// Backward delete as a typing change, with extra handling for list blocks and boxed spans.
        /// </summary>
        public void Backspace()
        {
            this.TypingChange(
                u =>
                {
                    if (this.HasSelection())
                    {
                        // If there is a selection, delete that instead
                        if (this.DeleteBoxedSelection())
                        {
                            // already deleted
                            return;
                        }

                        this.DeleteSelection();
                    }
                    else
                    {
                        var caret = this.EndCaret;

                        // List style of the block at the caret; a missing list style counts as
                        // none.
                        var listStyle =
                            this.Document.Content
                                .BlockStyleAt(caret.EditIndex)
                                .ListStyle ?? ListStyles.None;

                        // At the document start nothing can be deleted; a list style on the first
                        // block is removed instead.
                        if (caret.EditIndex == 0)
                        {
                            if (!listStyle.IsNone)
                            {
                                this.RemoveListStyle();
                            }
                            return;
                        }

                        // One analysis step back defines the range to delete.
                        var above = this.ScriptAnalysis.Retire(caret);

                        var deleteRange = new Range(
                            above.EditIndex,
                            caret.EditIndex);

                        // When the deleted position is a block end and the block has a list style,
                        // the list style is removed and then the range is still deleted below.
                        if (document.Content
                            .IsBlockEnd(deleteRange.Begin)
                            && !listStyle.IsNone)
                        {
                            this.RemoveListStyle();
                        }
                        else if (
                                    this.DeleteBoxedSpan(
                                        caret.EditIndex - 1))
                        {
                            return;
                        }

                        // Trailing caret, so the caret stays after the character before the
                        // removed range.
                        this.DeleteRange(
                            deleteRange,
                            CaretType.Trailing);
                    }
                });
        }

        /// <summary>
        /// Deletes the whole boxed span at editIndex and puts the caret at its start; returns false
        /// without changes for a non-boxed span.
        /// </summary>
        private bool DeleteBoxedSpan(
            int editIndex)
        {
            var span = this.document.Content.SpanAt(
                editIndex,
                out var spanEditIndex);

            // SpanAt's result is used without a null check here.
            if (!span.IsBoxed())
            {
                return false;
            }

            var spanDeleteRange = new Range(
                spanEditIndex,
                spanEditIndex + span.Length);

            this.DeleteRange(
                spanDeleteRange,
                CaretType.Leading);

            // Example: a boxed span [10,13) with Backspace at 13 calls this with 12, deletes
            // 10..13 and leaves the caret at 10.
            this.SetCaret(new Caret(spanEditIndex, 0));

            return true;
        }

        /// <summary>
        /// Removes a selection as one boxed span when its first and last characters belong to the
        /// same boxed span.
        /// </summary>
        private bool DeleteBoxedSelection()
        {
            var range = this.SelectionRange();

            // range.End - 1 is used because End is exclusive; it is the last selected character.
            this.document.Content.SpanAt(
                range.Begin,
                out var beginSpanIndex);
            this.document.Content.SpanAt(
                range.End - 1,
                out var endSpanIndex);

            // A selection lying partly inside one boxed span still removes that entire span.
            // Example: selecting 11..12 inside [10,13) deletes 10..13.
            return beginSpanIndex == endSpanIndex
                   &&
                   this.DeleteBoxedSpan(
                       beginSpanIndex);
        }

        /// <summary>
        /// Applies a block style whose list style is Bullet with Plain format to the selection
        /// range through Apply(IBlockStyle).
        /// </summary>
        private void RemoveListStyle() => this.Apply(
            new BlockStyle
            {
                ListStyle = new ListStyle
                {
                    ListType = Zaldaren.Model.Text.ListType.Bullet,
                    ListTypeFormat = Zaldaren.Model.Text.ListTypeFormat.Plain
                }
            });

        /// <summary>
        /// A soft break inserts '\r' as an ordinary content insert. A hard break first tries the
        /// lorem ipsum expansion and otherwise types '\n'. The hyphen check runs first as if a
        /// space had been typed.
        /// </summary>
        public void BreakBlock(
            bool soft,
            Caret lineHomeCaret)
        {
            this.CheckHyphens(' ', lineHomeCaret);

            if (soft)
            {
                // break line without insert of a new block
                this.Insert(
                    new StringContent('\r'.ToString()),
                    InsertionStyleInheritance.None);
                return;
            }

            // We only enter lorem ipsum when the block is breaking, and not
            // when breaking lines.
            if (this.AddLoremIpsum() == false)
            {
                // insert new line
                this.TypingChange(
                    u => this.Insert('\n'));
            }
        }

        /// <summary>
        /// Tries to expand the text typed since the last whitespace into dummy text; returns true
        /// when a replacement was made, so no newline is added.
        /// </summary>
        private bool AddLoremIpsum()
        {
            if (this.EndCaret.EditIndex == 0)
            {
                return false;
            }

            var end = this.EndCaret;
            // The range runs from the previous whitespace boundary up to the caret.
            var whitespaceEditBlockCaret =
                this.ScriptAnalysis.RetireByWhiteSpace(end);
            var range = new Range(
                whitespaceEditBlockCaret.EditIndex,
                end.EditIndex);

            var rangeText = this.Document.Content.Text.Substring(
                range.Begin,
                range.Length);

            // GetDummyText may rewrite rangeText and reports where, inside that range, the
            // replaced text starts and how long it is.
            if (new DummyText().GetDummyText(
                ref rangeText,
                out var dummyTextStart,
                out var dummyTextOffset))
            {
                // Converts the start from an offset within the range to a document edit index.
                dummyTextStart += range.Begin;

                this.changeStack.Apply(
                    u =>
                    {
                        this.SetSelection(
                            new Range(
                                dummyTextStart,
                                dummyTextStart +
                                dummyTextOffset),
                            false);
                        // Environment.NewLine becomes '\n' so each line of dummy text is inserted
                        // as its own block break.
                        this.Insert(
                            new StringContent(rangeText.Replace(
                                Environment.NewLine,
                                "\n")),
                            InsertionStyleInheritance.None);
                    },
                    new ChangeTag(ChangeType.Insert),
                    "Insert",
                    false);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Applies a span style to the selection range. Without a selection it also stacks the
        /// style over the pending insert style, so the next typed text carries it.
        /// </summary>
        public void Apply(ISpanStyle spanStyle)
        {
            if (this.HasSelection())
            {
                this.document.Apply(this.SelectionRange(), spanStyle);
            }
            else
            {
                // With no selection, SelectionRange is expected to be empty, so the stacked insert
                // style is what makes the call visible.
                this.document.Apply(this.SelectionRange(), spanStyle);
                this.caretInsertSpanStyle = SpanStyles.Stacked(
                    spanStyle,
                    this.caretInsertSpanStyle);
                this.OnCaretInsertSpanStyleChanged();
            }
        }

        /// <summary>
        /// Pass-throughs to the change stack.
        /// </summary>
        public void BeginTransaction() => this.changeStack.BeginTransaction();

        public void EndChangeTransaction() => this.changeStack.EndTransaction();

        public void PauseUndoRedoHistory() => this.changeStack.Pause();

        public void RestartUndoRedoHistory() => this.changeStack.Restart();

        /// <summary>
        /// Swaps the analyzer, rebuilds the analysis from the current text, then calls Refresh on
        /// the new analyzer.
        /// </summary>
        public void UpdateScriptAnalyzer(IScriptAnalyzer scriptAnalyzer)
        {
            this.scriptAnalyzer = scriptAnalyzer;
            this.UpdateScriptAnalysis();

            scriptAnalyzer.Refresh();
        }

        public event EventHandler<EventArgs> CaretInsertSpanStyleChanged;
        private void OnCaretInsertSpanStyleChanged()
        {
            if (this.CaretInsertSpanStyleChanged != null)
            {
                this.CaretInsertSpanStyleChanged.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// With a selection, the style at its start is tested; otherwise the pending insert style
        /// at the caret is tested.
        /// </summary>
        public bool IsApplied(ISpanStyle spanStyle) => this.HasSelection()
            ? this.IsAppliedToSelection(spanStyle)
            : this.IsAppliedAtCaret(spanStyle);

        /// <summary>
        /// The style counts as applied when it does not alter the effective stack of span style,
        /// block base style and theme base style.
        /// </summary>
        private bool IsAppliedToSelection(ISpanStyle spanStyle) =>
            !spanStyle.Alters(
                SpanStyles.Stacked(
                    this.CaretSpanStyle,
                    this.CaretBlockStyle.BaseSpanStyle,
                    this.document.ThemeStyle.BaseSpanStyle));

        /// <summary>
        /// Uses the pending insert style instead of the stored text style, so a toggle made before
        /// typing is reflected.
        /// </summary>
        private bool IsAppliedAtCaret(ISpanStyle spanStyle) =>
            !spanStyle.Alters(
                SpanStyles.Stacked(
                    this.caretInsertSpanStyle,
                    this.document.Content.BlockStyleAt(
                          this.CaretStyleIndex)
                        .BaseSpanStyle,
                    this.document.ThemeStyle.BaseSpanStyle));

        /// <summary>
        /// Example: if bold already counts as applied, this applies FontStyle(Bold, false);
        /// otherwise it applies FontStyle(Bold, true).
        /// </summary>
        public void ToggleFontStyle(FontStyle fontStyle) => this.Apply(
            SpanStyles.FontStyle(
                fontStyle,
                !this.IsApplied(
                    SpanStyles.FontStyle(fontStyle, true))));

        /// <summary>
        /// Block styles apply to the selection range with no range expansion.
        /// </summary>
        public void Apply(IBlockStyle style) => this.document.
            Apply(this.SelectionRange(), style, RangeExpansion.None);

        /// <summary>
        /// Copies and then deletes the selection as a Delete change; nothing happens without a
        /// selection.
        /// </summary>
        public void Cut()
        {
            if (!this.HasSelection())
            {
                return;
            }

            this.Copy();
            this.DeleteSelection();
        }

        public void Copy()
        {
            if (!this.HasSelection())
            {
                return;
            }

            // Only the selected sub-range is copied.
            var content = this.document.Content.Sub(this.SelectionRange());

            // resolve any boxed variables back to textual variables
            content = BoxedSpansHelper.ExpandVariables(content);

            // The theme style, font cache, colour factory and text style factory are passed along
            // with the content.
            this.clipboard.Put(
                content,
                this.document.ThemeStyle,
                this.fontCache,
                this.colorFactory,
                this.TextStyleFactory);
        }

        /// <summary>
        /// Returns false when the clipboard gives no content or the text contains a ZWJ emoji
        /// sequence; otherwise inserts the content as one "Paste" change and returns true.
        /// </summary>
        public bool Paste(
            PasteFormatting pasteFormatting,
            bool fullDocument = false)
        {
            // Note: return if paste sucessful
            var content = this.clipboard
                .Get(out var dataFormat, pasteFormatting);

            if (content == null)
            {
                return false;
            }

            var stringContent = new StringContent(content);

            // Such pastes are refused outright rather than partly inserted.
            if (stringContent.Text.ContainsZwjEmojiSequence())
            {
                return false;
            }

            // All style lookups and write-backs cover the whole pasted text.
            var pasteRange = new Range(0, stringContent.Length);

            var blockStyles = stringContent.GetBlockStyles(pasteRange)
                .Where(kvp => kvp.Value != null)
                .ToList();

            var spanStyles = stringContent.GetSpanStyles(pasteRange)
                .Where(kvp => kvp.Value != null)
                .ToList();

            // Plain or Unicode text inherits the style before the caret; other formats keep their
            // own styles.
            var insertionStyle = dataFormat == TextDataFormat.Text ||
                                 dataFormat == TextDataFormat.UnicodeText
                                     ? InsertionStyleInheritance.FromPrevious
                                     : InsertionStyleInheritance.None;

            // Reports the number of distinct text style keys among the pasted block styles, plus
            // the paste mode.
            Instances.Analytics.Track(
                "text-styles-selection-pasted",
                new Dictionary<string, object>
                {
                    {
                        "text-styles-style-count",
                        blockStyles.ToList()
                            .Select(
                                blockStyle => blockStyle.Value.TextStyle
                                    ?.UniqueKey)
                            .Distinct()
                            .Count()
                    },
                    { "text-styles-paste-formatting", pasteFormatting.ToString() }
                });

            // Pasted styles are pointed at this editor's text style factory before any filtering.
            foreach (var spanPair in spanStyles)
            {
                spanPair.Value.TextStyleFactory = this.TextStyleFactory;
            }

            foreach (var blockPair in blockStyles)
            {
                blockPair.Value.TextStyleFactory = this.TextStyleFactory;
            }

            switch (pasteFormatting)
            {
                // UI paste with dataFormat null and not a full document: block base styles are
                // folded into spans and block text styles dropped. Font sizes are stripped for an
                // empty document or scaled otherwise. A non-null dataFormat keeps block styles but
                // strips theme-like span attributes and inherits from the previous text.
                case PasteFormatting.UIPaste:
                    if (dataFormat == null)
                    {
                        if (fullDocument == false)
                        {
                            spanStyles = this.ApplyBlockBaseTextStylesToSpans(
                                    blockStyles,
                                    spanStyles)
                                .ToList();
                            blockStyles = this.StripBlockTextStyles(blockStyles)
                                .ToList();
                            // An empty target has no surrounding size to scale against, so sizes
                            // are dropped and the caret style is inherited instead.
                            if (this.Document.Content.Length == 0)
                            {
                                // We're pasting into an empty document, so strip out
                                // font sizes too since they could be too big or 
                                // small for insertion into this doc.
                                insertionStyle =
                                    InsertionStyleInheritance.FromPrevious;
                                spanStyles = this.StripFontSizes(spanStyles)
                                    .ToList();
                            }
                            else
                            {
                                // Otherwise sizes are rescaled relative to the caret's current
                                // size.
                                spanStyles =
                                    this.UpdateFontSizes(spanStyles).ToList();
                            }
                        }
                    }
                    else
                    {
                        // Content came from Zaldaren, so strip the theme 
                        // styles
                        spanStyles = this.StripThemeStyles(spanStyles).ToList();

                        // Insert it into the current block so that the 
                        // block styles
                        // are dropped.
                        insertionStyle =
                            InsertionStyleInheritance.FromPrevious;
                    }
                    break;
                // Plain-text mode keeps only true bold, italic, underline and strikeout flags on
                // spans and inherits from the previous text.
                case PasteFormatting.PlainText:
                    // Strip theme styles
                    spanStyles =
                        this.StripThemeStyles(spanStyles).ToList();

                    // Insert it into the current block so that the span styles
                    // are dropped.
                    insertionStyle =
                        InsertionStyleInheritance.FromPrevious;
                    break;
                // Content-blocks mode keeps only the raw text; every span and block style is
                // discarded.
                case PasteFormatting.ContentBlocks:
                    stringContent = new StringContent(stringContent.Text);
                    spanStyles = new List<KeyValuePair<Range, ISpanStyle>>();
                    blockStyles = new List<KeyValuePair<Range, IBlockStyle>>();
                    insertionStyle =
                        InsertionStyleInheritance.FromPrevious;
                    break;
            }

            // when pasting from text it copies the current caret span style,
            // but if there is a selection then throw away caret style as
            // replacing and we want to use style for replaced content
            if (insertionStyle == InsertionStyleInheritance.None)
            {
                this.caretInsertSpanStyle = SpanStyles.None;
            }

            // Writes the filtered styles back over the whole pasted range before insertion.
            stringContent.SetBlockStyles(
                pasteRange,
                blockStyles);
            stringContent.SetSpanStyles(pasteRange, spanStyles);

            // Insertion and variable collapsing happen inside one change, so they share one
            // "Paste" undo entry.
            this.changeStack.Apply(
                undoSteps =>
                {
                    this.Insert(
                        stringContent,
                        insertionStyle);

                    // check if variables expanded to textual and convert to boxed
                    if (stringContent.Text.Contains('%'))
                    {
                        // '%' is the only trigger for collapsing textual variables into boxed
                        // spans.
                        var endCaret = this.EndCaret;
                        // CollapseVariables rewrites the whole document and returns a length that
                        // is added to the caret index.
                        var collapsedLength = BoxedSpansHelper
                            .CollapseVariables(
                                this.document,
                                this.getVariableReplacement);

                        // The adjusted index is clamped to a trailing caret and becomes a
                        // collapsed selection, leaving the caret after the pasted content.
                        var collapsedCaretIndex =
                            this.ScriptAnalysis.ToTrailingClamped(
                                endCaret.EditIndex + collapsedLength)
                                .EditIndex;

                        this.SetSelection(
                            new Range(
                                collapsedCaretIndex,
                                collapsedCaretIndex),
                            false);
                    }
                },
                new ChangeTag(ChangeType.Insert),
                "Paste",
                false);

            return true;
        }

        /// <summary>
        /// Each span from the stacking map is stacked over the BaseSpanStyle of the first block
        /// range containing it. This keeps block-level fonts on the text once block text styles are
        /// stripped.
        /// </summary>
        private IEnumerable<KeyValuePair<Range, ISpanStyle>>
            ApplyBlockBaseTextStylesToSpans(
                IEnumerable<KeyValuePair<Range, IBlockStyle>> blockStyles,
                IEnumerable<KeyValuePair<Range, ISpanStyle>> spanStyles)
        {
            var blockStyleList = blockStyles.ToList();

            return StringContentBase.GetStyleStackingSpanStyleMap(
                    spanStyles.ToList(),
                    blockStyleList)
                .ToList()
                .Select(
                    spanPair => new KeyValuePair<Range, ISpanStyle>(
                        spanPair.Key,
                        SpanStyles.Stacked(
                            spanPair.Value,
                            blockStyleList
                                .FirstOrDefault(blockPair =>
                                    blockPair.Key.Contains(spanPair.Key))
                                .Value.BaseSpanStyle)));
        }

        /// <summary>
        /// Copies each block style with its text style removed and its base span style cleared.
        /// </summary>
        private IEnumerable<KeyValuePair<Range, IBlockStyle>>
            StripBlockTextStyles(
                IEnumerable<KeyValuePair<Range, IBlockStyle>> blockStyles) =>
            blockStyles.Select(
                pair => new KeyValuePair<Range, IBlockStyle>(
                    pair.Key,
                    new AppliedBlockStyle(pair.Value)
                    {
                        TextStyle = null,
                        BaseSpanStyle = SpanStyles.None
                    }));

        /// <summary>
        /// Copies each span style with FontSize unset, so the target's size applies.
        /// </summary>
        private IEnumerable<KeyValuePair<Range, ISpanStyle>> StripFontSizes(
            IEnumerable<KeyValuePair<Range, ISpanStyle>> spanStyles) =>
            spanStyles.Select(
                pair => new KeyValuePair<Range, ISpanStyle>(
                    pair.Key,
                    new SpanStyle(pair.Value)
                    {
                        FontSize = null
                    }));

        /// <summary>
        /// Rescales pasted sizes so the first pasted span matches the caret's effective size. Spans
        /// are returned unchanged unless some pasted span and the pending insert style both carry a
        /// size.
        /// </summary>
        private IEnumerable<KeyValuePair<Range, ISpanStyle>> UpdateFontSizes(
            IEnumerable<KeyValuePair<Range, ISpanStyle>> spanStyles)
        {
            var list = spanStyles.ToList();

            if (list.Any(kvp => kvp.Value.FontSize.HasValue) &&
                this.caretInsertSpanStyle.FontSize.HasValue)
            {
                var currentTextStyle = SpanStyles.Stacked(
                    this.caretInsertSpanStyle,
                    this.document.ThemeStyle.BaseSpanStyle,
                    SpanStyles.DefaultBase);
                // Only the first pasted span is used as the reference size.
                var pastedTextStyle = SpanStyles.Stacked(
                    list.FirstOrDefault().Value,
                    this.document.ThemeStyle.BaseSpanStyle);

                // Example: caret size 24 and first pasted span 12 give a multiplier of 2, so a
                // pasted span of 18 becomes 36.
                if (pastedTextStyle != null &&
                    currentTextStyle.FontSize.HasValue &&
                    pastedTextStyle.FontSize.HasValue)
                {
                    // Scale font sizes to match and keep overall appearance
                    var scaleMultiplier =
                        currentTextStyle.FontSize.Value /
                        pastedTextStyle.FontSize.Value;

                    // Each span's size is taken from the span stacked over the theme base, then
                    // multiplied by the same factor.
                    var results = list.Select(
                        kvp => new KeyValuePair<Range, ISpanStyle>(
                            kvp.Key,
                            new SpanStyle(kvp.Value)
                            {
                                FontSize = SpanStyles
                                    .Stacked(
                                        kvp.Value,
                                        this
                                            .document
                                            .ThemeStyle
                                            .
                                            BaseSpanStyle)
                                    .FontSize *
                                    scaleMultiplier
                            }));
                    return results;
                }
            }

            return list;
        }

        /// <summary>
        /// Clears family, colour and size. Any flag that is explicitly false becomes null (unset)
        /// while true is kept. Example: FontIsBold false becomes null, so the target's own weight
        /// shows through.
        /// </summary>
        private IEnumerable<KeyValuePair<Range, ISpanStyle>> StripThemeStyles(
            IEnumerable<KeyValuePair<Range, ISpanStyle>> spanStyles) =>
            spanStyles.Select(
                pair => new KeyValuePair<Range, ISpanStyle>(
                    pair.Key,
                    new SpanStyle(pair.Value)
                    {
                        FontFamily = null,
                        FontIsBold = pair.Value.FontIsBold == false
                            ? (bool?)null
                            : pair.Value.FontIsBold,
                        FontIsItalic = pair.Value.FontIsItalic == false
                            ? (bool?)null
                            : pair.Value.FontIsItalic,
                        FontIsUnderline = pair.Value.FontIsUnderline == false
                            ? (bool?)null
                            : pair.Value.FontIsUnderline,
                        FontIsStrikeout = pair.Value.FontIsStrikeout == false
                            ? (bool?)null
                            : pair.Value.FontIsStrikeout,
                        ForegroundColor = null,
                        FontSize = null
                    }));

        /// <summary>
        /// Undo and redo delegate straight to the shared change stack.
        /// </summary>
        public void Undo() => this.changeStack.Undo();

        public bool CanUndo => this.changeStack.CanUndo;

        public string UndoActionName => this.changeStack.UndoActionName;

        public void Redo() => this.changeStack.Redo();

        public bool CanRedo => this.changeStack.CanRedo;

        public string RedoActionName => this.changeStack.RedoActionName;

        /// <summary>
        /// Subscriptions are forwarded to the change stack's own event rather than stored here.
        /// </summary>
        public event EventHandler UndoRedoChanged
        {
            add => this.changeStack.UndoRedoChanged += value;

            remove => this.changeStack.UndoRedoChanged -= value;
        }

        /// <summary>
        /// Empties the undo and redo history on the shared stack.
        /// </summary>
        public void ClearChangeStack() => this.changeStack.Clear();

        /// <summary>
        /// Applies a typing edit under a Typing tag. It picks which tag to use and what to pass as
        /// Apply's fourth argument from the tag at the top of the undo stack.
        /// </summary>
        private void TypingChange(Action<IUndoSteps> change)
        {
            var currentTag = new ChangeTag(ChangeType.Typing);

            // True only when the top undo entry is a recent Typing change or a Caret change.
            var typingAfterTypingOrCaret = false;
            if (this.changeStack.CanUndo)
            {
                var tag = this.changeStack.PeekUndoTag;

                switch (tag.Type)
                {
                    case ChangeType.Typing:
                        // A reused tag keeps its own TimeStamp, so the gap is measured against
                        // that tag. Example: with the 5-second default, a top Typing tag stamped 4
                        // s ago is reused and one stamped 6 s ago is not.
                        if ((currentTag.TimeStamp - tag.TimeStamp) <=
                            this.TypingUndoGroupingDelay)
                        {
                            currentTag = tag;
                            typingAfterTypingOrCaret = true;
                        }
                        break;

                    // After a caret move the new Typing tag is kept, but true is still passed.
                    case ChangeType.Caret:
                        typingAfterTypingOrCaret = true;
                        break;
                }
            }

            this.changeStack.Apply(
                change,
                currentTag,
                "Typing",
                typingAfterTypingOrCaret);
        }

        /// <summary>
        /// Rebuilds the analysis from the whole current text and the theme's flow direction, which
        /// must have a value.
        /// </summary>
        private void UpdateScriptAnalysis()
        {
            var themeStyle = this.document.ThemeStyle;

            // The old analysis is disposed before it is replaced.
            this.ScriptAnalysis?.Dispose();
            this.ScriptAnalysis = this.scriptAnalyzer.Analyze(
                this.document.Content.Text,
                themeStyle.FlowDirection.Value);
        }

        /// <summary>
        /// Runs after every document edit, including undo and redo of edits.
        /// </summary>
        private void OnDocumentChanged(
            object sender,
            DocumentChangedEventArgs documentChangedEventArgs)
        {
            this.UpdateScriptAnalysis();
            // Any pending stacked style is replaced by the style now under the caret.
            this.caretInsertSpanStyle = this.CaretSpanStyle;
        }

        /// <summary>
        /// Raised for every caret set and for visibility changes.
        /// </summary>
        private void FireCaretChanged(
            Caret newBeginCaret,
            Caret newEndCaret,
            Caret oldBeginCaret,
            Caret oldEndCaret,
            bool isVisible)
        {
            if (this.CaretChanged != null)
            {
                this.CaretChanged.Invoke(
                    this,
                    new CaretChangedEventArgs(
                        newBeginCaret,
                        newEndCaret,
                        oldBeginCaret,
                        oldEndCaret,
                        isVisible));
            }
        }

        /// <summary>
        /// Leaves a trailing caret at the selection's start.
        /// </summary>
        private void DeleteSelection() =>
            this.DeleteRange(
                this.SelectionRange(),
                CaretType.Trailing);

        /// <summary>
        /// Moves the caret to the range start, then deletes the range, as one Delete change.
        /// </summary>
        private void DeleteRange(
            Range deleteRange,
            CaretType caretType)
        {
            this.changeStack.Apply(
                undoSteps =>
                {
                    // The caret is computed from the analysis of the text before the deletion; the
                    // range start itself is not shifted by deleting what follows it.
                    var newCaret =
                        caretType == CaretType.Leading
                            ? this.ScriptAnalysis.ToLeadingClamped(
                                deleteRange.Begin)
                            : this.ScriptAnalysis.ToTrailingClamped(
                                deleteRange.Begin);

                    // Setting the caret first means it never points past the shortened text once
                    // the delete runs.
                    this.SetCaret(newCaret);
                    this.document.Delete(deleteRange);
                },
                new ChangeTag(ChangeType.Delete),
                "Delete",
                false);
        }
    }
}
