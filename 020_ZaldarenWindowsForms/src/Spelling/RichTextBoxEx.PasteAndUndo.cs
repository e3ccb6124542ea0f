/*
 * Extends the rich text box with paste handling, and with explicit interface members that expose
 * its clipboard, undo/redo, find, caret and document features. Paste reads RTF from the clipboard
 * into a throwaway RichTextBoxEx, reformats the whole of that copy for the chosen mode, then
 * inserts it into this control's selection; without RTF it uses the base paste. Most interface
 * members forward straight to the base RichTextBox. The undo and redo names are the exception, and
 * they swap empty or unknown names for a localized resource string. Geometry helpers build caret
 * and selection rectangles from character positions and line heights.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Drawing;

using Zaldaren.Model;
using Zaldaren.Model.Text;

using Zaldaren.Drawing.Text;
using Zaldaren.Enums;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Undo;

namespace Zaldaren.Windows.Forms.Spelling
{
    public partial class RichTextBoxEx : RichTextBox, IBlock, IClipboard, IUndoManagerActivity, 
        IAutoScaleFont, ITextControl, ITextReader, IUndoRedo, ITextDocument
    {

        #region Private Fields

        private static UnderlineStyle doubleunderline = UnderlineStyle.DOUBLE;
        private static readonly object lockobj = new object();
        /// <summary>
        /// Loaded once, when the type is first used, from the embedded resource named relative to
        /// BaseForm's namespace in BaseForm's assembly.
        /// </summary>
        private static readonly Cursor paintercursor = new Cursor(typeof(BaseForm), @"Resources.Painter.cur");
        private static bool lipsum_ok = true;

        #endregion

        #region Fields

        // Other Rich Text Box Formats
        public static readonly string CF_RTFNOOBJS = "Zaldaren RTF";

        #endregion

        #region Methods

        /// <summary>
        /// scalePaste records whether the caller asked for Automatic before pasteFormatting is
        /// rewritten below. For example, data in the CF_RTFNOOBJS format with Automatic becomes
        /// Preserved, but scalePaste stays true. So only the font size is forced, and font name and
        /// colour are kept. Both exits return true, so the result does not report whether anything
        /// was inserted.
        /// </summary>
        public virtual bool Paste(PasteFormatting pasteFormatting)
        {
            IDataObject ido = ClipboardEx.GetDataObject();

            if (ido != null)
            {
                bool scalePaste = (pasteFormatting == PasteFormatting.Automatic);

                // The private CF_RTFNOOBJS format is checked first and wins over standard RTF when
                // both are on the clipboard.
                if (ido.GetDataPresent(CF_RTFNOOBJS) || ido.GetDataPresent(DataFormats.Rtf))
                {
                    string data;

                    if (ido.GetDataPresent(CF_RTFNOOBJS))
                    {
                        data = (string)ido.GetData(CF_RTFNOOBJS);

                        // Not valid for paste always scaled or not scaled.
                        if (pasteFormatting == PasteFormatting.Automatic)
                            pasteFormatting = PasteFormatting.Preserved;
                    }
                    else
                        data = (string)ido.GetData(DataFormats.Rtf);

                    // A scratch control holds the clipboard RTF so the font can be reset across
                    // all of it with SelectAll. This control's own selection and undo history stay
                    // untouched until the final insert. The using block disposes it afterwards.
                    using (RichTextBoxEx input = new RichTextBoxEx())
                    {
                        // http://msdn.microsoft.com/en-us/library/sksw20sz.aspx
                        input.Rtf = data;

                        input.SelectAll();

                        // The current selection size is used only when it is above 1 point. For
                        // example, a value of 0 falls back to DefaultFontSizeInPoints.
                        float pointSize = SelectionFontSizeInPoints > 1 ? SelectionFontSizeInPoints : DefaultFontSizeInPoints;

                        // The Automatic modes override name, colour and size. The else branch is
                        // reached with scalePaste true only when own-format data turned Automatic
                        // into Preserved, and then it sets size alone.
                        if (pasteFormatting == PasteFormatting.Automatic || pasteFormatting == PasteFormatting.AutomaticNonScaled)
                        {
                            input.SelectionFontName = DefaultFontName; // Always this font on paste.
                            input.SelectionFontColor = DefaultFontColor; //Colour overridden later.
                            input.SelectionFontSizeInPoints = pointSize; // Always this font size on paste.
                        }
                        else if (scalePaste)
                        {
                            input.SelectionFontSizeInPoints = pointSize; // Scale font always to this size.
                        }

                        input.SelectionAutoColor = false; // Apply current local colour to paste.

                        // Use this value for clipboard that is ALREADY 'plain text'
                        // So we "unformat" the text before pasting.
                        if (pasteFormatting == PasteFormatting.PlainText)
                        {
                            // Only the scratch control's plain text is inserted, so every font
                            // change made above is discarded in this mode.
                            this.SelectedText = input.Text;
                        }
                        else
                        {
                            // http://msdn.microsoft.com/en-us/library/system.windows.forms.richtextbox.selectedrtf%28v=vs.110%29.aspx
                            base.SelectedRtf = input.Rtf; // paste
                        }
                    }

                    return true;
                }
            }

            // Reached when the clipboard gives no data object or holds neither RTF format.
            base.Paste(); // Base.Paste

            return true;
        }
        bool IClipboard.CanPaste
        {
            get
            {
                return this.CanPaste;
            }
        }

        void IClipboard.Cut()
        {
            this.Cut();
        }

        /// <summary>
        /// Decided by selection length alone, so any non-empty selection reports that it can be
        /// cut.
        /// </summary>
        bool IClipboard.CanCut
        {
            get
            {
                return (SelectionLength > 0);
            }
        }

        public event EventHandler ClipboardChanged;

        /// <summary>
        /// Raising goes through this virtual method, so a derived class can react before or instead
        /// of the subscribers.
        /// </summary>
        protected virtual void OnClipboardChanged(EventArgs e)
        {
            if (ClipboardChanged != null)
                ClipboardChanged(this, e);
        }

        private void NotifyClipboardChanged()
        {
            OnClipboardChanged(EventArgs.Empty);
        }
        void IUndoManagerActivity.Undo()
        {
            Undo();
        }

        bool IUndoManagerActivity.CanUndo
        {
            get
            {
                return base.CanUndo;
            }
        }

        /// <summary>
        /// The base name is replaced when it is null, empty, or equal to the unknown-action
        /// resource. For example, an empty name becomes the localized typing action, so an
        /// untranslated or blank label is never returned.
        /// </summary>
        string IUndoManagerActivity.UndoActionName
        {
            get
            {
                // It makes no sense to provide unknown action or return English.
                // So we return the resouce if unknown.
                string undoActionName = base.UndoActionName;
                if (string.IsNullOrEmpty(undoActionName) || undoActionName == Properties.Resources.UndoActionUnknown)
                    return Properties.Resources.UndoActionTyping;
                return undoActionName;
            }
        }

        void IUndoManagerActivity.Redo()
        {
            base.Redo();
        }

        bool IUndoManagerActivity.CanRedo
        {
            get
            {
                return base.CanRedo;
            }
        }

        /// <summary>
        /// Uses the same replacement rule as UndoActionName, with the same typing-action resource
        /// as the fallback.
        /// </summary>
        string IUndoManagerActivity.RedoActionName
        {
            get
            {
                // It makes no sense to provide unknown action or return English.
                // So we return the resouce if unknown.
                string redoActionName = base.RedoActionName;
                if (string.IsNullOrEmpty(redoActionName) || redoActionName == Properties.Resources.UndoActionUnknown)
                    return Properties.Resources.UndoActionTyping;
                return redoActionName;
            }
        }

        public event EventHandler UndoRedoChanged;

        /// <summary>
        /// Raises the UndoRedoChanged event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected virtual void OnUndoRedoChanged(EventArgs e)
        {
            UndoRedoChanged?.Invoke(this, e);
        }
        /// <summary>
        /// Notifies the undo redo changed.
        /// </summary>
        private void NotifyUndoRedoChanged()
        {
            OnUndoRedoChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Fixed at false; there is no setter.
        /// </summary>
        public bool AutoScale
        {
            get { return false; }
        }
        #endregion
        #region ITextDocument - Implementation

        string ITextDocument.Text
        {
            get
            {
                return Text;
            }
            set
            {
                Text = value;
            }
        }

        /// <summary>
        /// The RTF text is the saved state. Writing goes through SetRtfOrText instead of assigning
        /// Rtf directly.
        /// </summary>
        string ITextDocument.State
        {
            get
            {
                return base.Rtf;
            }
            set
            {
                SetRtfOrText(value);
            }
        }

        /// <summary>
        /// Each read creates a new TextRange over this control.
        /// </summary>
        ITextRange ITextDocument.Selection
        {
            get
            {
                return new TextRange(this);
            }
        }

        /// <summary>
        /// The private backing delegate for the explicit FormattingChanged event; add and remove
        /// only combine and detach handlers here.
        /// </summary>
        EventHandler TextControlFormattingChanged;
        event EventHandler ITextControl.FormattingChanged
        {
            add
            {
                TextControlFormattingChanged += value;
            }
            remove
            {
                TextControlFormattingChanged -= value;
            }
        }

        public VerticalAlign VerticalAlignment { get; set; }
        /// <summary>
        /// NoHighlight is always included and the other flags are added on top. For example,
        /// matchCase true with wholeWordsOnly false gives NoHighlight | MatchCase.
        /// </summary>
        public static RichTextBoxFinds GetRichTextBoxFinds(bool matchCase, bool wholeWordsOnly)
        {
            RichTextBoxFinds finds = RichTextBoxFinds.NoHighlight;

            if (matchCase) finds |= RichTextBoxFinds.MatchCase;
            if (wholeWordsOnly) finds |= RichTextBoxFinds.WholeWord;

            return finds;
        }
        /// <summary>
        /// On success the match becomes this control's selection, and the returned TextRange wraps
        /// that selection; null means nothing was found.
        /// </summary>
        ITextRange ITextControl.FindText(string text, int startIndex, int endIndex, bool wholeWords, bool matchCase)
        {
            int indexToText = Find(text, startIndex, endIndex, GetRichTextBoxFinds(matchCase, wholeWords));
            // Find gives -1 when there is no match; a match exactly at startIndex is also
            // accepted by this test.
            if (indexToText >= startIndex)
            {
                Select(indexToText, text.Length);
                return new TextRange(this);
            }

            return null;
        }

        /// <summary>
        /// GetCaretPos supplies the caret point in client coordinates. The height is the height of
        /// the line under that point, and the width is the system caret width. Rectangle.Empty is
        /// returned when the call fails.
        /// </summary>
        Rectangle ITextControl.GetCaretRect()
        {
            if (user32.GetCaretPos(out var cursorPoint))
            {
                int charIndex = GetCharIndexFromPosition(cursorPoint);
                int lineIndex = GetLineFromCharIndex(charIndex);
                int height = GetLineHeightFromLine(lineIndex);
                return new Rectangle(cursorPoint.X, cursorPoint.Y, SystemInformation.CaretWidth, height);
            }
            return Rectangle.Empty;
        }

        /// <summary>
        /// The interface reads and writes VerticalAlign, which is a different member from the
        /// VerticalAlignment auto-property declared above.
        /// </summary>
        VerticalAlign ITextReader.VerticalAlignment { get { return VerticalAlign; } set { VerticalAlign = value; } }
        TextDirection ITextReader.TextDirection { get { return TextDirection; } set { TextDirection = value; } }
        IHyperlinks ITextDocument.Hyperlinks => GetHyperlinks();

        void ITextReader.SelectAll()
        {
            base.SelectAll();
        }

        void ITextReader.Select(int selectionStart, int selectionLength)
        {
            base.Select(selectionStart, selectionLength);
        }

        string ITextReader.Rtf { get { return base.Rtf; } set { base.Rtf = value; } }
        #endregion


        /// <summary>
        /// An immutable copy of one PARAGRAPH record. Its values are fixed when it is built and do
        /// not follow later edits.
        /// </summary>
        class ParagraphBlock : IParagraphBlock
        {
            private readonly int start;
            private readonly int end;
            private readonly Rectangle bounds;
            private readonly string text;
            private readonly string formattedText;

            public int Start
            {
                get { return this.start; }
            }

            public int End
            {
                get { return this.end; }
            }

            public Rectangle Bounds
            {
                get { return this.bounds; }
            }

            public string Text
            {
                get { return this.text; }
            }

            public string FormattedText
            {
                get { return this.formattedText; }
            }

            public ParagraphBlock(PARAGRAPH paragraph)
            {
                this.start = paragraph.Start;
                this.end = paragraph.End;
                this.bounds = paragraph.Bounds;
                this.text = paragraph.pszText;
                this.formattedText = paragraph.pszFormattedText;
            }

        }
        #region Callbacks

        private delegate bool GetIsShowingDelegate();

        private delegate void SpellingDelegate();

        #endregion

        void ITextControl.ClearUndo()
        {
            base.ClearUndo();
        }

        /// <summary>
        /// Each of these events forwards add and remove to the base event, so a handler attached
        /// through ITextControl is attached to the control itself.
        /// </summary>
        event ContentsResizedEventHandler ITextControl.ContentsResized
        {
            add
            {
                base.ContentsResized += value;
            }
            remove
            {
                base.ContentsResized -= value;
            }
        }

        event EventHandler ITextControl.SelectionChanged
        {
            add
            {
                base.SelectionChanged += value;
            }
            remove
            {
                base.SelectionChanged -= value;
            }
        }

        event KeyEventHandler ITextControl.KeyDown
        {
            add
            {
                base.KeyDown += value;
            }
            remove
            {
                base.KeyDown -= value;
            }
        }

        Control ITextControl.Control
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// The width is the x distance to the next character. When the next character is on another
        /// line, the right edge becomes the client width. For example, a character at x 40 whose
        /// neighbour sits at x 47 gives width 7; if it ends the line, the width is ClientSize.Width
        /// minus 40.
        /// </summary>
        public Rectangle GetCharBoundsFromIndex(int charIndex)
        {
            Point startCharPos = GetPositionFromCharIndex(charIndex);
            int lineIndex = GetLineFromCharIndex(charIndex);
            int height = GetLineHeightFromLine(lineIndex);
            Point endCharPos = GetPositionFromCharIndex(charIndex + 1);

            if (lineIndex != GetLineFromCharIndex(charIndex + 1))
            {
                endCharPos = new Point(ClientSize.Width, startCharPos.Y);
            }

            return new Rectangle(startCharPos.X, startCharPos.Y, endCharPos.X - startCharPos.X, height);
        }

        /// <summary>
        /// All selected characters are merged into one rectangle, so a selection over several lines
        /// yields a single box that spans them all. An empty selection gives the bounds of the
        /// character at SelectionStart.
        /// </summary>
        public IEnumerable<Rectangle> SelectionBounds
        {
            get
            {
                // get the screen points for each character.
                Rectangle bounds = GetCharBoundsFromIndex(base.SelectionStart);

                for (int i = base.SelectionStart; i < base.SelectionStart + SelectionLength; i++)
                {
                    bounds = Rectangle.Union(bounds, GetCharBoundsFromIndex(i));
                }

                return new[] { bounds };
            }
        }

        /// <summary>
        /// Both paths return documentState exactly as passed in. Any exception thrown by
        /// LoadRtfOrState is caught and not rethrown.
        /// </summary>
        public string ProcessFontFallback(string documentState, Zaldaren.Translation.FontFallbackAnalytics analytics = null)
        {
            try
            {
                LoadRtfOrState(documentState, null, null);
                return documentState;
            }
            catch 
            {
                return documentState;
            }
        }
    }
}
