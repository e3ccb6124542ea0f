/*
 * Editing surface over an IWritableDocument covering caret and selection moves, insertion,
 * deletion, span and block styling, clipboard transfer and undo history, while raising
 * ICaretSource's caret events. Typing enters through OnKeyPress and paragraph breaks through
 * BreakBlock; both take the line home caret read from the layout before the edit. Transaction and
 * history calls come in named pairs: BeginTransaction with EndChangeTransaction, and
 * PauseUndoRedoHistory with RestartUndoRedoHistory.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.ExceptionServices;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Text.MultiLanguage;
using Zaldaren.Undo;

namespace Zaldaren.Text {
    public interface IEditor : ICaretSource, ICaretRange, IUndoRedo, IUndoManagerActivity, IDisposable {
        IWritableDocument Document { get; }
        IScriptAnalysis ScriptAnalysis { get; }
        void Clear();
        void SetCaret(Caret begin, Caret end);
        void SetCaret(Caret caret);
        /// <summary>
        /// Besides the bool, hands back the boxed span's range through spanRange.
        /// </summary>
        bool IsCaretInsideBoxedSpan(Caret caret, out Range spanRange);
        void SetCaret(Caret caret, bool moveBegin);
        void SetSelection(Range range, bool reverse = false);
        void AdvanceCaret(bool moveBegin);
        void RetireCaret(bool moveBegin);
        void AdvanceCaretByWord(bool moveBegin);
        void RetireCaretByWord(bool moveBegin);
        void CaretToHome(bool moveBegin);
        void CaretToEnd(bool moveBegin);
        void SelectAll();
        void SelectNone();
        void SelectWord();
        void SelectParagraph();
        void ToggleSelectAll();
        Caret ClampCaret(Caret caret);
        FlowDirection BlockFlowDirectionAtCaret { get; }
        DynamicBlockStyleBase ThemeStyle { get; set; }
        ISpanStyle CaretInsertSpanStyle { get; }
        IFontCache FontCache { get; set; }
        IColorFactory ColorFactory { get; set; }
        ITextStyleFactory TextStyleFactory { get; set; }
        int MaxLength { get; set; }
        void Insert(char c);
        void Insert(Bitmap image);
        /// <summary>
        /// With the default None, inserted content keeps its own styles instead of taking them from
        /// neighbouring text.
        /// </summary>
        void Insert(IContent content, InsertionStyleInheritance styleInheritance = InsertionStyleInheritance.None);

        /// <summary>
        /// Performs typing minus undo logging, which is handled by the app
        /// <remarks>
        /// Caret.Null indicates "this" in a new collection,
        /// otherwise each item in an existing collection has the caret set according to the index
        /// </remarks>
        /// </summary>
        /// <param name="c"></param>
        /// <param name="lineHomeCaret">The caret at the beginning of the line (from <see cref="ILayout.GetLineHomeCaret"/> prior to the typing.)</param>
        void OnKeyPress(char c, Caret lineHomeCaret);

        void Delete();
        void Backspace();
        void BreakBlock(bool soft, Caret lineHomeCaret);
        /// <summary>
        /// Span-level and block-level Apply are separate overloads; IsApplied checks span styles
        /// only.
        /// </summary>
        void Apply(ISpanStyle spanStyle);
        bool IsApplied(ISpanStyle spanStyle);
        void ToggleFontStyle(FontStyle fontStyle);
        void Apply(IBlockStyle style);

        void Cut();
        void Copy();

        /// <summary>
        /// Returns a bool, unlike Cut and Copy; fullDocument defaults to false.
        /// </summary>
        bool Paste(PasteFormatting pasteFormatting, bool fullDocument = false);
        void ClearChangeStack();
        Range GetWordRange(Caret beginCaret, Caret endCaret);
        event EventHandler<EventArgs> CaretInsertSpanStyleChanged;
        event EventHandler<EventArgs> WordTyped;

        void BeginTransaction();
        void EndChangeTransaction();
        void PauseUndoRedoHistory();
        void RestartUndoRedoHistory();
        /// <summary>
        /// Takes a replacement analyzer, such as one built by a rendering engine's
        /// CreateScriptAnalyzer.
        /// </summary>
        void UpdateScriptAnalyzer(IScriptAnalyzer createScriptAnalyzer);
    }
}
