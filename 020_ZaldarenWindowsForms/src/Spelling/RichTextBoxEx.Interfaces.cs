using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Text;

namespace Zaldaren.Windows.Forms.Spelling
{
    /// <summary>
    /// The members of RichTextBoxEx that its interfaces, its subclasses and the spelling classes
    /// call: the state behind the other parts, the spell-check marks, the clipboard, the format
    /// painter, and the text reader and document members mapped onto the rich edit control.
    /// Members of the other text engine with no rich text counterpart throw
    /// NotSupportedException, as TextFont and TextPara do.
    /// </summary>
    public partial class RichTextBoxEx
    {
        bool selectiononly = true;
        Rectangle formatrectangle;
        bool enabled;
        Point savescrollpos;
        readonly Guid blockGuid = Guid.NewGuid();
        bool spellcheckenabled = true;
        List<CHARRANGE> markedranges = new List<CHARRANGE>();
        Matrix layoutTransform = new Matrix();
        Rectangle minimumLayoutBounds;
        float scale = 1f;
        int transactioncount;

        #region State used by the other parts

        /// <summary>
        /// Raises the formatting notification of ITextControl; with setRedo the undo and redo
        /// state is announced too, since the change is a new undo step.
        /// </summary>
        public void NotifyFormattingChanged(bool setRedo)
        {
            TextControlFormattingChanged?.Invoke(this, EventArgs.Empty);
            if (setRedo)
                NotifyUndoRedoChanged();
        }

        /// <summary>
        /// Raises TextChanged for a change made through messages that the control does not report
        /// itself.
        /// </summary>
        public void DoTextChanged()
        {
            OnTextChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Loads RTF as RTF and anything else as plain text; null clears the box.
        /// </summary>
        public void SetRtfOrText(string value)
        {
            if (value != null && DocumentStateHelper.IsRtf(value))
                Rtf = value;
            else
                Text = value ?? string.Empty;
        }

        public void SetSelectedText(string text)
        {
            SelectedText = text;
        }

        /// <summary>
        /// The word around the caret: letters, digits and apostrophes on both sides of it.
        /// </summary>
        public CHARRANGE SelectedWordRange
        {
            get
            {
                string text = Text;
                int start = Math.Min(SelectionStart, text.Length);
                int end = start;
                while (start > 0 && IsWordChar(text[start - 1]))
                    start--;
                while (end < text.Length && IsWordChar(text[end]))
                    end++;
                selectedwordrange = new CHARRANGE(start, end);
                return selectedwordrange;
            }
        }

        static bool IsWordChar(char c) => char.IsLetterOrDigit(c) || c == '\'';

        [System.ComponentModel.Browsable(false)]
        public VerticalAlign VerticalAlign
        {
            get { return verticalalign; }
            set
            {
                verticalalign = value;
                Invalidate();
            }
        }

        [System.ComponentModel.Browsable(false)]
        public TextDirection TextDirection
        {
            get { return textDirection; }
            set
            {
                textDirection = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Clears the character formatting of the target text back to the control's default
        /// format.
        /// </summary>
        public void ClearFormatting()
        {
            CHARFORMAT cf = GetDefaultCharFormat();
            cf.dwMask = CharFormatMask.Bold | CharFormatMask.Italic | CharFormatMask.Underline | CharFormatMask.Strikeout |
                CharFormatMask.Face | CharFormatMask.Size | CharFormatMask.Color | CharFormatMask.BackColor |
                CharFormatMask.SmallCaps | CharFormatMask.AllCaps | CharFormatMask.Subscript | CharFormatMask.UnderlineType;
            cf.dwEffects = (cf.dwEffects & CharFormatEffect.AutoColor) | CharFormatEffect.AutoBackColor;
            SetCharFormat(cf);
        }

        /// <summary>
        /// Steps the font size of the selection up to the next standard size (EM_SETFONTSIZE).
        /// </summary>
        public void GrowFontSize()
        {
            user32.SendMessage(new HandleRef(this, Handle), Messages.EM_SETFONTSIZE, 1, 0);
            NotifyFormattingChanged(true);
        }

        public void ShrinkFontSize()
        {
            user32.SendMessage(new HandleRef(this, Handle), Messages.EM_SETFONTSIZE, -1, 0);
            NotifyFormattingChanged(true);
        }

        /// <summary>
        /// Moves the paragraphs of the selection in or out by a quarter of an inch (360 twips).
        /// </summary>
        public void IncreaseIndent()
        {
            OffsetIndent(360);
        }

        public void DecreaseIndent()
        {
            OffsetIndent(-360);
        }

        void OffsetIndent(int twips)
        {
            PARAFORMAT2 fmt = new PARAFORMAT2();
            fmt.rgxTabs = new int[Constants.MAX_TAB_STOPS];
            user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETPARAFORMAT, 0, fmt);
            // An indent is never moved left of the margin.
            int indent = Math.Max(0, fmt.dxStartIndent + twips);
            fmt = new PARAFORMAT2();
            fmt.dwMask = ParaFormatMask.StartIndent;
            fmt.dxStartIndent = indent;
            user32.SendMessage(new HandleRef(this, Handle), Messages.EM_SETPARAFORMAT, 0, fmt);
            NotifyFormattingChanged(true);
        }

        #endregion

        #region Hyperlinks

        public virtual bool IsHyperlink(CHARFORMAT cf)
        {
            return (cf.dwMask & CharFormatMask.Link) != 0 && (cf.dwEffects & CharFormatEffect.Link) != 0;
        }

        [System.ComponentModel.Browsable(false)]
        public Guid SelectedHyperlinkId => GetHyperlinkId(GetCharFormat());

        /// <summary>
        /// The hyperlinks of the text, found by reading the format of each character: a run of
        /// characters with the same hyperlink id is one hyperlink.
        /// </summary>
        public Hyperlinks GetHyperlinks()
        {
            var list = new Hyperlinks(this);
            int length = TextLength;
            if (length == 0)
                return list;
            string text = Text;
            CharFormatTable formats = GetCharFormats(new CHARRANGE(0, length));
            Guid current = Guid.Empty;
            int start = 0;
            for (int i = 0; i <= length; i++)
            {
                Guid id = i < length && formats.TryGetValue(i, out var cf) ? GetHyperlinkId(cf) : Guid.Empty;
                if (id == current)
                    continue;
                if (current != Guid.Empty)
                    list.Add(new HyperlinkFormat(current, text.Substring(start, i - start), start, i - start));
                current = id;
                start = i;
            }
            return list;
        }

        /// <summary>
        /// The hyperlinks of a RichTextBoxEx; adding and removing them changes the text's format.
        /// </summary>
        public sealed class Hyperlinks : List<HyperlinkFormat>, IHyperlinks
        {
            readonly RichTextBoxEx owner;

            internal Hyperlinks(RichTextBoxEx owner)
            {
                this.owner = owner;
            }

            IEnumerable<IHyperlink> IHyperlinks.Hyperlinks => this;

            public IHyperlink Add(Guid id, string text, int start, int length)
            {
                owner.Select(start, length);
                owner.SelectedText = text;
                owner.Select(start, text.Length);
                CHARFORMAT cf = new CHARFORMAT();
                cf.cbSize = Marshal.SizeOf(cf);
                cf.dwMask = CharFormatMask.Link;
                cf.dwEffects = CharFormatEffect.Link;
                owner.SetHyperlinkId(ref cf, id);
                owner.SetCharFormat(ref cf);
                var hyperlink = new HyperlinkFormat(id, text, start, text.Length);
                Add(hyperlink);
                return hyperlink;
            }

            public void Remove(Guid id)
            {
                foreach (var hyperlink in FindAll(h => h.Id == id))
                {
                    owner.Select(hyperlink.Start, hyperlink.Length);
                    CHARFORMAT cf = new CHARFORMAT();
                    cf.cbSize = Marshal.SizeOf(cf);
                    cf.dwMask = CharFormatMask.Link;
                    owner.SetHyperlinkId(ref cf, Guid.Empty);
                    owner.SetCharFormat(ref cf);
                    base.Remove(hyperlink);
                }
            }
        }

        #endregion

        #region Spell checking

        /// <summary>
        /// Sets the underline of the selection of a rich text box, the mark the spell check puts
        /// on a misspelt word.
        /// </summary>
        public static void MarkSelection(RichTextBox richTextBox, UnderlineStyle style, UnderlineColor color)
        {
            CHARFORMAT cf = new CHARFORMAT();
            cf.cbSize = Marshal.SizeOf(cf);
            cf.dwMask = CharFormatMask.UnderlineType;
            cf.bUnderlineType = (byte)((byte)style | (byte)color);
            user32.SendMessage(new HandleRef(richTextBox, richTextBox.Handle), Messages.EM_SETCHARFORMAT, Constants.SCF_SELECTION, ref cf);
        }

        public void MarkSelection(UnderlineStyle style, UnderlineColor color)
        {
            BeginMarkup();
            try
            {
                MarkSelection(this, style, color);
            }
            finally
            {
                EndMarkup();
            }
        }

        [System.ComponentModel.DefaultValue(true)]
        public bool SpellCheckEnabled
        {
            get { return spellcheckenabled; }
            set
            {
                if (spellcheckenabled != value)
                {
                    spellcheckenabled = value;
                    SpellCheck(false);
                }
            }
        }

        public void SpellCheck()
        {
            SpellCheck(false);
        }

        /// <summary>
        /// Marks the misspelt words of the text with a red wavy underline and clears the marks of
        /// the last check. While the user types (excludeCaretWord), the word at the caret is not
        /// marked yet. With no checker, checking turned off or errors hidden, only the old marks
        /// are cleared.
        /// </summary>
        public void SpellCheck(bool excludeCaretWord)
        {
            if (checking || IsDisposed || !IsHandleCreated)
                return;
            checking = true;
            int caret = excludeCaretWord ? SelectionStart : -1;
            BeginUpdate();
            SuspendUndo();
            try
            {
                foreach (var range in markedranges)
                {
                    SetSelection(range);
                    MarkSelection(UnderlineStyle.None, UnderlineColor.Auto);
                }
                markedranges.Clear();

                if (spellchecker != null && spellcheckenabled && !SpellChecker.HideErrors && TextLength > 0)
                {
                    foreach (var word in SpellChecker.GetMisspelledWords(Text, caret))
                    {
                        var range = new CHARRANGE(word.Start, word.End);
                        SetSelection(range);
                        MarkSelection(UnderlineStyle.Wave, UnderlineColor.Red);
                        markedranges.Add(range);
                    }
                }
            }
            finally
            {
                ResumeUndo();
                EndUpdate();
                checking = false;
            }
        }

        void StartTimer()
        {
            if (timer == null)
            {
                // A check runs once the user has stopped typing for a moment, on the control's
                // thread.
                timer = new System.Timers.Timer(500) { AutoReset = false, SynchronizingObject = this };
                timer.Elapsed += (sender, e) => SpellCheck(true);
            }
            timer.Stop();
            timer.Start();
        }

        void StopTimer()
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Dispose();
                timer = null;
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (spellchecker != null && spellcheckenabled && !InMarkup && !Updating)
                StartTimer();
        }

        #endregion

        #region IBlock

        public Guid BlockGuid => blockGuid;

        /// <summary>
        /// The RTF of the box; setting it keeps the selection and the scroll position.
        /// </summary>
        public string TextToSpellCheck
        {
            get { return Rtf; }
            set
            {
                BeginUpdate();
                try
                {
                    SetRtfOrText(value);
                }
                finally
                {
                    EndUpdate();
                }
            }
        }

        public void GetRange(ref int start, ref int end)
        {
            start = SelectionStart;
            end = SelectionStart + SelectionLength;
        }

        public void SetRange(int start, int end)
        {
            Select(start, end - start);
            ScrollToCaret();
        }

        /// <summary>
        /// Replaces the selection, keeping the character formats of the replaced text.
        /// </summary>
        public void Replace(string text)
        {
            var range = new CHARRANGE(SelectionStart, SelectionStart + SelectionLength);
            MarkSelection(this, UnderlineStyle.None, UnderlineColor.Auto);
            CharFormatTable formats = GetCharFormats(this, range);
            SelectedText = text;
            SetCharFormats(this, new CHARRANGE(range.cpMin, range.cpMin + text.Length), formats);
            Select(range.cpMin, text.Length);
        }

        public void Starting()
        {
            StopTimer();
            SuppressEvents();
        }

        public void Completed()
        {
            RestoreEvents();
            SpellCheck(false);
        }

        public void ShowContext()
        {
            ScrollToCaret();
        }

        public void Aborted()
        {
            RestoreEvents();
        }

        public void Changed()
        {
            DoTextChanged();
        }

        public bool ShowLink => false;

        public string Link => string.Empty;

        public void LinkClicked(SpellingLinkClickedEventArgs e)
        {
        }

        #endregion

        #region IClipboard

        public bool CanCopy => SelectionLength > 0;

        [System.ComponentModel.Browsable(false)]
        public new virtual bool CanPaste =>
            base.CanPaste(DataFormats.GetFormat(DataFormats.Rtf)) || base.CanPaste(DataFormats.GetFormat(DataFormats.UnicodeText));

        public new virtual void Copy()
        {
            base.Copy();
            NotifyClipboardChanged();
        }

        public new virtual void Cut()
        {
            base.Cut();
            NotifyClipboardChanged();
        }

        /// <summary>
        /// Pastes with the box's default formatting: subclasses that take plain text only change
        /// DefaultPasteFormatting.
        /// </summary>
        public new virtual void Paste()
        {
            Paste(DefaultPasteFormatting);
        }

        protected virtual PasteFormatting DefaultPasteFormatting => PasteFormatting.Automatic;

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Keyboard paste goes through Paste so that it takes the box's paste formatting.
            if (keyData == (Keys.Control | Keys.V) || keyData == (Keys.Shift | Keys.Insert))
            {
                if (!ReadOnly)
                    Paste();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion

        #region Format painter

        TextPainterMode ITextControl.PainterMode
        {
            get { return (TextPainterMode)paintermode; }
            set
            {
                if ((TextPainterMode)paintermode == value)
                    return;
                paintermode = (PainterMode)value;
                // The format of the selection is taken when the painter is picked up, and the
                // next selection made with the mouse receives it.
                if (paintermode != Spelling.PainterMode.None)
                    painterformat = GetCharFormat();
                Cursor = paintermode != Spelling.PainterMode.None ? paintercursor : Cursors.IBeam;
                PainterModeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler PainterModeChanged;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                leftMouseDown = true;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!leftMouseDown)
                return;
            leftMouseDown = false;
            if (paintermode == Spelling.PainterMode.None || SelectionLength == 0)
                return;
            CHARFORMAT cf = painterformat;
            SetCharFormat(cf);
            DoTextChanged();
            // Once paints a single selection; Always keeps painting until turned off.
            if (paintermode == Spelling.PainterMode.Once)
                ((ITextControl)this).PainterMode = TextPainterMode.None;
        }

        #endregion

        #region ITextControl

        public Matrix LayoutTransform
        {
            get { return layoutTransform; }
            set { layoutTransform = value ?? new Matrix(); }
        }

        /// <summary>
        /// One block per paragraph of the text, with its bounds in the control and its RTF; an
        /// empty text has none.
        /// </summary>
        public IEnumerable<IParagraphBlock> ParagraphBlocks
        {
            get
            {
                var blocks = new List<IParagraphBlock>();
                string text = Text;
                BeginUpdate();
                try
                {
                    int start = 0;
                    while (start < text.Length)
                    {
                        int end = text.IndexOf('\n', start);
                        if (end < 0)
                            end = text.Length;
                        // A paragraph reaches down to the next one; the last one to the bottom of
                        // the control, as GetLineHeightFromLine takes it.
                        int top = GetPositionFromCharIndex(start).Y;
                        int bottom = end + 1 < text.Length ? GetPositionFromCharIndex(end + 1).Y : Height;
                        var bounds = new Rectangle(0, top, ClientSize.Width, bottom - top);
                        Select(start, end - start);
                        blocks.Add(new ParagraphBlock(new PARAGRAPH
                        {
                            Start = start,
                            End = end,
                            Bounds = bounds,
                            pszText = text.Substring(start, end - start),
                            pszFormattedText = SelectedRtf
                        }));
                        start = end + 1;
                    }
                }
                finally
                {
                    EndUpdate();
                }
                return blocks;
            }
        }

        /// <summary>
        /// The rich edit control lays text out with GDI, which gives no font metrics.
        /// </summary>
        public bool CanGetFontMetrics => false;

        public FontMetrics GetFontMetrics(string fontFamily, FontStyle fontStyle, double fontSize)
            => throw new NotSupportedException();

        public void Draw(IntPtr hDc, bool renderShadows = false, GraphicsPath graphicsPath = null)
        {
            Print(Handle, hDc, ClientRectangle);
        }

        /// <summary>
        /// Maps a rectangle of the text's layout into the control through the layout transform.
        /// </summary>
        public Rectangle BoundsToClient(Rectangle bounds)
        {
            var points = new[] { bounds.Location, new Point(bounds.Right, bounds.Bottom) };
            layoutTransform.TransformPoints(points);
            return Rectangle.FromLTRB(points[0].X, points[0].Y, points[1].X, points[1].Y);
        }

        public void ProcessKeyDown(KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        public void ProcessKeyPress(KeyPressEventArgs e)
        {
            OnKeyPress(e);
        }

        public string FamilyNameFromPlaceholder(string fontFamily)
        {
            if (ThemeFontNames.IsHeadingFontName(fontFamily))
                return ThemeFontNames.CleanHeadingFontName(fontFamily);
            if (ThemeFontNames.IsBodyFontName(fontFamily))
                return ThemeFontNames.CleanBodyFontName(fontFamily);
            return fontFamily;
        }

        public string ToFormattedText(int width, TextConvertType textConvertType) => throw new NotSupportedException();

        public JObject ToFormattedJObject() => throw new NotSupportedException();

        /// <summary>
        /// Changes made inside a transaction are drawn once, when the outermost transaction ends.
        /// </summary>
        public void BeginTransaction()
        {
            if (transactioncount++ == 0)
                Freeze();
        }

        public void EndTransaction()
        {
            if (transactioncount == 0)
                return;
            if (--transactioncount == 0)
            {
                Unfreeze();
                NotifyUndoRedoChanged();
            }
        }

        public void PauseUndoRedoHistory()
        {
            SuspendUndo();
        }

        public void RestartUndoRedoHistory()
        {
            ResumeUndo();
        }

        /// <summary>
        /// Replaces the selection when it is the text searched for (as FindText selects it).
        /// </summary>
        public void ReplaceSelection(string findText, string replaceWith)
        {
            if (SelectionLength > 0 && string.Equals(SelectedText, findText, StringComparison.OrdinalIgnoreCase))
                SelectedText = replaceWith;
        }

        /// <summary>
        /// The width the text takes with one line per paragraph.
        /// </summary>
        public int GetNaturalWidth(int height = 0)
        {
            Size size = MeasureContent(int.MaxValue / 2);
            return size.Width;
        }

        public int GetNaturalHeight(int width)
        {
            return MeasureContent(width == 0 ? int.MaxValue / 2 : width).Height;
        }

        Size MeasureContent(int width)
        {
            string text = TextLength == 0 ? " " : Text;
            var flags = TextFormatFlags.TextBoxControl | TextFormatFlags.NoPrefix;
            if (WordWrap)
                flags |= TextFormatFlags.WordBreak;
            Size size = TextRenderer.MeasureText(text, Font, new Size(width, int.MaxValue / 2), flags);
            int frame = Height - ClientSize.Height;
            return new Size(size.Width + frame, size.Height + frame);
        }

        #endregion

        #region ITextReader

        public ITextDocument Document => this;

        public TextAutofit Autofit
        {
            get { return autoFit; }
            set
            {
                autoFit = value;
                UpdateLayout();
            }
        }

        public bool Wrap
        {
            get { return WordWrap; }
            set { WordWrap = value; }
        }

        public bool ScrollOnOverflow
        {
            get { return ScrollBars != RichTextBoxScrollBars.None; }
            set { ScrollBars = value ? RichTextBoxScrollBars.Vertical : RichTextBoxScrollBars.None; }
        }

        public bool HasScrollBars => ScrollOnOverflow && GetNaturalHeight(Width) > Height;

        public Rectangle LayoutBounds
        {
            get { return Bounds; }
            set { Bounds = value; }
        }

        public Rectangle MinimumLayoutBounds
        {
            get { return minimumLayoutBounds; }
            set { minimumLayoutBounds = value; }
        }

        public RectangleF Occupied => new RectangleF(PointF.Empty, MeasureContent(WordWrap ? Width : int.MaxValue / 2));

        public int LineCount => GetLineFromCharIndex(TextLength) + 1;

        /// <summary>
        /// A saved document of the other text engine is loaded as its plain text; RTF and text as
        /// themselves.
        /// </summary>
        public void LoadRtfOrState(string? stateOrRtf, ITextStyleFactory? textStyleFactory = null, IThemeTextStyleFactory themeTextStyleFactory = null)
        {
            TextStyleFactory = textStyleFactory;
            ThemeTextStyleFactory = themeTextStyleFactory;
            if (stateOrRtf != null && DocumentStateHelper.IsDocument(stateOrRtf))
            {
                using (PlainTextEditor plainTextEditor = new PlainTextEditor())
                {
                    plainTextEditor.LoadRtfOrState(stateOrRtf);
                    Text = plainTextEditor.Control.Document.Text;
                }
                return;
            }
            SetRtfOrText(stateOrRtf);
        }

        /// <summary>
        /// Makes the box as narrow as it can be while its text still fits in height, but no wider
        /// than maxWidth.
        /// </summary>
        public void ExpandWidthToFitHeight(int height, int maxWidth)
        {
            int low = 1, high = Math.Max(1, maxWidth);
            while (low < high)
            {
                int mid = (low + high) / 2;
                if (GetNaturalHeight(mid) <= height)
                    high = mid;
                else
                    low = mid + 1;
            }
            Width = Math.Max(low, minimumLayoutBounds.Width);
        }

        /// <summary>
        /// Sizes the box to its text as Autofit asks: the height for ResizeShape and FitHeight, the
        /// width for ResizeWidth, never below the minimum bounds.
        /// </summary>
        public void UpdateLayout()
        {
            switch (autoFit)
            {
                case TextAutofit.ResizeShape:
                case TextAutofit.FitHeight:
                    Height = Math.Max(minimumLayoutBounds.Height, GetNaturalHeight(Width));
                    break;
                case TextAutofit.ResizeWidth:
                    Width = Math.Max(minimumLayoutBounds.Width, GetNaturalWidth());
                    break;
            }
        }

        public float LayoutScale => scale;

        #endregion

        #region ITextDocument

        /// <summary>
        /// The state with its font sizes multiplied by Scale.
        /// </summary>
        public string ScaledState
        {
            get
            {
                string rtf = Rtf;
                if (scale == 1f)
                    return rtf;
                return Regex.Replace(rtf, @"\\fs(\d+)", m => @"\fs" + Math.Max(1, (int)Math.Round(int.Parse(m.Groups[1].Value) * scale)));
            }
        }

        public float Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        public ITextStyleFactory TextStyleFactory { get; set; }

        public IThemeTextStyleFactory ThemeTextStyleFactory { get; set; }

        /// <summary>
        /// Rich text carries no variables.
        /// </summary>
        public IEnumerable<(string varName, IEnumerable<Rectangle> coords)> Variables
            => Enumerable.Empty<(string varName, IEnumerable<Rectangle> coords)>();

        /// <summary>
        /// Rich text carries no text styles, so its state is already flat.
        /// </summary>
        public string FlattenState(FlattenStateOptions flattenStateOptions, ITextStyleFactory textStyleFactory, bool simplify = true)
            => Rtf;

        /// <summary>
        /// Rich text carries no text styles for a delta to change, so the state stays as it is.
        /// </summary>
        public string ApplyStyleDelta(IEnumerable<ITextStyle>? textStyles, ITextBaseFormat sourceTextBaseFormat, ITextBaseFormat destinationTextBaseFormat, float sourceScaleFactor)
            => Rtf;

        public ITextRange AppendContent(ITextDocument textDocument)
        {
            int start = TextLength;
            Select(start, 0);
            string state = textDocument.State;
            if (state != null && DocumentStateHelper.IsRtf(state))
                SelectedRtf = state;
            else
                SelectedText = textDocument.Text;
            return GetRange(start, TextLength);
        }

        public ITextRange InsertText(int charIndex, string text)
        {
            Select(charIndex, 0);
            SelectedText = text;
            return GetRange(charIndex, charIndex + text.Length);
        }

        ITextRange ITextDocument.AppendText(string text) => InsertText(TextLength, text);

        public ITextRange ReplaceText(string text)
        {
            SelectAll();
            SelectedText = text;
            return GetRange(0, TextLength);
        }

        void ITextDocument.Paste(PasteFormatting pasteFormatting)
        {
            Paste(pasteFormatting);
        }

        /// <summary>
        /// Selects from start to end and returns the selection as a range.
        /// </summary>
        public ITextRange GetRange(int start, int end)
        {
            Select(start, end - start);
            return new TextRange(this);
        }

        /// <summary>
        /// Multiplies the space before and after every paragraph by paragraphScale.
        /// </summary>
        public void ScaleParagraphMetrics(float paragraphScale)
        {
            BeginUpdate();
            try
            {
                SetSelection(new CHARRANGE(0, -1));
                SelectionSpacingBefore = (int)Math.Round(SelectionSpacingBefore * paragraphScale);
                SelectionSpacingAfter = (int)Math.Round(SelectionSpacingAfter * paragraphScale);
            }
            finally
            {
                EndUpdate();
            }
            NotifyFormattingChanged(true);
        }

        /// <summary>
        /// The runs of the text that share one font family, with their start and end indexes.
        /// </summary>
        public IEnumerable<(string fontFamily, int start, int end)> GetFontFamilyRanges()
        {
            var ranges = new List<(string fontFamily, int start, int end)>();
            int length = TextLength;
            if (length == 0)
                return ranges;
            CharFormatTable formats = GetCharFormats(new CHARRANGE(0, length));
            string current = null;
            int start = 0;
            for (int i = 0; i <= length; i++)
            {
                string family = i < length && formats.TryGetValue(i, out var cf) ? cf.szFaceName : null;
                if (family == current && i < length)
                    continue;
                if (current != null)
                    ranges.Add((current, start, i));
                current = family;
                start = i;
            }
            return ranges;
        }

        #endregion
    }
}
