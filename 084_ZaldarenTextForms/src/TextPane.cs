/*
 * A Windows Forms control that edits and paints rich text. It owns an editor (content, caret,
 * undo) and a layout and renderer pair taken from the global text rendering engine, and it
 * rebuilds that pair whenever the engine type changes. Mouse and key input is mapped from client
 * coordinates into layout space through the render transform and an internal transform (origin,
 * rotation, vertical alignment, DPI scale, auto-scroll), then passed to the editor. Editor events
 * drive repainting, caret blinking, scrolling, spell checking and the selection and formatting
 * notifications. When ScrollOnOverflow is on and the text overflows, a stage scrollbar is painted
 * beside the text and driven through non-client mouse messages, while the autofit policy sizes the
 * text or the bounds after each layout pass.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Drawing2D;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Resources;
using Zaldaren.Text.RichText;
using Zaldaren.Undo;
using Zaldaren.Utility;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Translation;
using Zaldaren.ThreeSixty.Model;
using Newtonsoft.Json.Linq;
using AutoFitBase = Zaldaren.Text.AutoFitBase;
using TextDirection = Zaldaren.Enums.TextDirection;
using VerticalAlign = Zaldaren.Enums.VerticalAlign;
using SpanStyle = Zaldaren.Text.SpanStyle;

namespace Zaldaren.Text.Forms
{
    public class TextPane : ScrollableControl, ITextControl, ITextReader, IDisposable, IUndoRedo, IUndoManagerActivity, Zaldaren.Model.IClipboard, ITextProvider
    {
        /// <summary>
        /// Hit-test results for WM_NCHITTEST: points over the text area count as client, points
        /// elsewhere in the control are reported transparent so clicks reach whatever lies beneath
        /// the pane.
        /// </summary>
        private static readonly IntPtr HTCLIENT = new IntPtr(1);
        private static readonly IntPtr HTTRANSPARENT = new IntPtr(-1);

        /// <summary>
        /// Owns the caret blink timer; both are disposed together in Dispose.
        /// </summary>
        private IContainer components;
        private System.Windows.Forms.Timer caretBlinkTimer;

        private IFontCache fontCache;
        private IColorFactory colorFactory;
        /// <summary>
        /// Never null: the TextBaseFormat setter swaps null for the default instance.
        /// </summary>
        private ITextBaseFormat textBaseFormat = DefaultTextBaseFormat.Instance;

        /// <summary>
        /// Stays null when the constructor finds no text rendering engine, so members reached in
        /// that state must check it first.
        /// </summary>
        protected readonly IEditor editor;
        /// <summary>
        /// Wraps the editor's document with spell-check results; the layout is built over this
        /// wrapper rather than over the raw document.
        /// </summary>
        private readonly SpellCheckedDocument spellCheckedDocument;
        /// <summary>
        /// Replaced, together with renderer and textDocument, each time OnRenderingEngineChanged
        /// runs.
        /// </summary>
        protected ILayout layout;
        private IRenderer renderer;
        private ITextDocument textDocument;

        /// <summary>
        /// External transform set through LayoutTransform. The inverse below is kept in step with
        /// it so client points can be mapped back to layout space without inverting on each mouse
        /// event.
        /// </summary>
        private Matrix renderTransform = new Matrix();
        private Matrix renderTransformInverse = new Matrix();

        /// <summary>
        /// Bounds in control coordinates. Empty means "not set", and the LayoutBounds getter then
        /// falls back to ClientRectangle.
        /// </summary>
        private Rectangle layoutBounds;

        private VerticalAlign verticalAlignment = VerticalAlign.Top;

        /// <summary>
        /// Chosen policy. autoFit holds the object that carries it out, or null for policies that
        /// OnLayoutUpdated handles itself or that need no fitting.
        /// </summary>
        private TextAutofit autoFitPolicy = TextAutofit.ShrinkText;
        private IAutoFit autoFit;

        /// <summary>
        /// Caret under the pointer at the last mouse down; it anchors drag selection in
        /// OnMouseMove.
        /// </summary>
        private Caret mouseDownCaret = Caret.None;

        /// <summary>
        /// X of the end caret's layout rectangle, refreshed only when that rounded rectangle moves
        /// (see UpdateCaretTargetX).
        /// </summary>
        private int caretTargetX = 0;
        private Rectangle expectedCaretLayout;

        private bool mouseIsDown;
        /// <summary>
        /// -1 means no drag move has been handled since the last mouse down.
        /// </summary>
        private int lastMouseMoveCaretIndex = -1;
        /// <summary>
        /// Stays true during a drag until the pointer reverses direction, which turns word
        /// auto-selection off for the rest of that drag.
        /// </summary>
        private bool canAutoSelect;
        /// <summary>
        /// Nesting count of Freeze calls; OnPaint draws nothing while it is above zero.
        /// </summary>
        private int freezeDepth;

        /// <summary>
        /// Null at first, so the first caret change that yields a selection range raises
        /// SelectionChanged.
        /// </summary>
        private Range? lastNotifiedSelectionRange = null;

        /// <summary>
        /// False until the first OnLayoutUpdated, and set back to false when the base format
        /// changes; StageScrollableHeight reports 0 while it is false.
        /// </summary>
        private bool layoutInitialized = false;

        private TextDirection textDirection;

        /// <summary>
        /// Built lazily by the Cursor getter and dropped whenever the transform or the text
        /// direction changes, since it is created from both.
        /// </summary>
        private IBeamCursor iBeamCursor;

        /// <summary>
        /// Used to record the start of dragging the scroll bar thumb
        /// </summary>
        private float dragStart;
        /// <summary>
        /// Used to record the starting scroll offset of the dragging thumb when dragging begins
        /// </summary>
        private float StartScrollOffset;
        /// <summary>
        /// We are dragging the scrollbar thumb so don't do something special with mouse events
        /// </summary>
        private bool draggingScrollbar;
        /// <summary>
        /// Set after a double click to now plus the system double-click time; a left click before
        /// this moment selects the whole paragraph.
        /// </summary>
        private DateTime nextClickTime = DateTime.MinValue;

        /// <summary>
        /// Drag-selection state: snapToWord keeps the anchor word fully selected, and snapFirst
        /// changes the threshold for snapping the moving end to the next word.
        /// </summary>
        private bool snapToWord;
        private bool snapFirst;

        /// <summary>
        /// Style captured when the format painter is switched on and applied on mouse up; null
        /// while PainterMode is None.
        /// </summary>
        private ISpanStyle painterState;
        private TextPainterMode painterMode = TextPainterMode.None;

        /// <summary>
        /// Vertical scroll of the stage in layout units. Read it through StageScrollOffset, which
        /// pulls it back when the scrollable height shrinks.
        /// </summary>
        private float stageScrollOffset = 0;
        private bool acceptsTab = true;

        /// <summary>
        /// Called once from the constructor right after the editor exists, and before the layout is
        /// built, so an override must not touch layout, renderer or Document.
        /// </summary>
        protected virtual SpellCheckedDocument CreateDocument()
        {
            return new SpellCheckedDocument(editor);
        }

        /// <summary>
        /// The attribute only informs the designer; the constructor assigns the same value
        /// explicitly.
        /// </summary>
        [DefaultValue(PasteFormatting.MatchStyle)]
        public PasteFormatting DefaultPasteFormatting { get; set; }

        /// <summary>
        /// Order matters: the editor first, then the spell-checked document, then
        /// OnRenderingEngineChanged, which builds layout, renderer and TextDocument and applies the
        /// base format; only then are editor events hooked. Without an engine it returns early and
        /// leaves all of these null.
        /// </summary>
        public TextPane()
        {
            InitializeComponent();
            DefaultPasteFormatting = PasteFormatting.MatchStyle;

            // The check comes after InitializeComponent, so the blink timer exists even on a pane
            // with no editor.
            if (Instances.TextRenderingEngine == null)
            {
                //Designer?
                return;
            }

            // The editor gets the system clipboard, a theme style bound to this pane, and
            // GetVariableReplacement so variables are resolved through Host.
            editor = new Editor(
                Instances.TextRenderingEngine.CreateScriptAnalyzer(null),
                SystemClipboard.Instance,
                new TextPaneThemeStyle(this),
                GetVariableReplacement)
            {
                AutoReplaceSmartQuotes = true,
                AutoReplaceEmDash = true,
                AutoReplaceEllipsis = true
            };

            // Goes through the virtual factory so subclasses can supply their own document
            // wrapper.
            spellCheckedDocument = CreateDocument();

            Instances.TextRenderingEngine.EngineTypeChanged += OnRenderingEngineChanged;
            // Called once by hand so layout, renderer and TextDocument exist before any later step
            // uses them.
            OnRenderingEngineChanged(this, EventArgs.Empty);

            // Null takes the default format and runs the full setter, which builds the font cache
            // and color factory and gives them to the editor and the layout.
            TextBaseFormat = null;

            editor.Document.Changed += OnContentChanged;
            editor.CaretChanged += OnCaretChanged;
            editor.WordTyped += OnWordTyped;
            editor.CaretInsertSpanStyleChanged += OnCaretInsertSpanStyleChanged;
            editor.UndoRedoChanged += OnUndoRedoChanged;

            // This improves drawing performance
            SetStyle(
                ControlStyles.UserPaint |
                ControlStyles.Selectable |
                ControlStyles.SupportsTransparentBackColor |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.DoubleBuffer, true);
            // Transparent by default; SupportsTransparentBackColor above allows it.
            base.BackColor = Color.Transparent;
        }

        /// <summary>
        /// Sets the blink interval to 500 ms but does not start the timer; ResetCaretBlink starts
        /// it on focus and on caret moves.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            caretBlinkTimer = new System.Windows.Forms.Timer(components);
            SuspendLayout();
            caretBlinkTimer.Interval = 500;
            caretBlinkTimer.Tick += OnCaretBlinkTimerTick;
            ResumeLayout(false);
        }

        /// <summary>
        /// Default returns null. The TextBaseFormat setter calls it only when the theme style has
        /// no text style factory yet.
        /// </summary>
        protected virtual ITextStyleFactory GetTextStyleFactory()
        {
            return null;
        }

        /// <summary>
        /// When there is no Host, or the Host returns null, a fixed VariableReplacement is built
        /// from null, false and true.
        /// </summary>
        private VariableReplacement GetVariableReplacement(string variableName)
        {
            return Host?.GetVariableReplacement(variableName) ?? new VariableReplacement(null, false, true);
        }

        /// <summary>
        /// RTF input goes through the Rtf setter. Any other string is tried as a serialized
        /// document state, and style factories are replaced only when supplied. If the state setter
        /// throws ArgumentException, the same string is loaded as plain text.
        /// </summary>
        public void LoadRtfOrState(string stateOrRtf, ITextStyleFactory textStyleFactory = null, IThemeTextStyleFactory themeTextStyleFactory = null)
        {
            if (DocumentStateHelper.IsRtf(stateOrRtf))
            {
                Rtf = stateOrRtf;
            }
            else
            {
                try
                {
                    // A null argument keeps the document's current factory.
                    Document.TextStyleFactory = textStyleFactory ?? Document.TextStyleFactory;
                    Document.ThemeTextStyleFactory = themeTextStyleFactory ?? Document.ThemeTextStyleFactory;
                    Document.State = stateOrRtf;
                }
                catch (ArgumentException)
                {
                    // Fallback: input that is not a valid state is treated as ordinary text rather
                    // than failing the load.
                    Document.Text = stateOrRtf;
                }
            }
        }

        /// <summary>
        /// The guard covers managed teardown: event handlers are unhooked before editor, layout,
        /// font cache and timer are disposed, so no handler fires on a disposed object.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // A pane made without a text engine (the constructor returns early) has no editor.
            if (disposing && components != null && editor != null)
            {
                editor.Document.Changed -= OnContentChanged;
                editor.CaretChanged -= OnCaretChanged;
                editor.CaretInsertSpanStyleChanged -= OnCaretInsertSpanStyleChanged;
                editor.UndoRedoChanged -= OnUndoRedoChanged;
                layout.Invalidated -= OnLayoutInvalidated;
                layout.ValidateLayout -= OnValidateLayout;
                layout.LayoutUpdated -= OnLayoutUpdated;
                Instances.TextRenderingEngine.EngineTypeChanged -= OnRenderingEngineChanged;
                editor.Dispose();
                layout.Dispose();
                fontCache.Dispose();
                caretBlinkTimer.Tick -= OnCaretBlinkTimerTick;
                caretBlinkTimer.Dispose();
                components.Dispose();
            }

            // These run on every dispose path, including a pane built without an engine.
            DisposeCursor();
            renderTransform?.Dispose();
            renderTransformInverse?.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Changing the format rebuilds the font cache and color factory and pushes them into both
        /// editor and layout, then marks the layout as not initialized so the stage scroll height
        /// reads 0 until the next layout pass.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ITextBaseFormat TextBaseFormat
        {
            get { return textBaseFormat; }
            set
            {
                textBaseFormat = value ?? DefaultTextBaseFormat.Instance;
                // A pane made without a text engine (see the constructor) has no editor to format.
                if (editor == null)
                    return;

                // The previous cache is disposed before the new one replaces it, because the
                // editor and layout take the new instance.
                fontCache?.Dispose();
                editor.FontCache = fontCache = new TextPaneFontCache(Instances.TextRenderingEngine.FontFactory, textBaseFormat);

                // The theme style is wrapped with the current document scale; the color factory is
                // created with a fixed scale of 1.
                editor.ThemeStyle = new ScaledDynamicBlockStyle(new TextPaneThemeStyle(this), textDocument.Scale);
                editor.ColorFactory = colorFactory = new TextPaneColorFactory(textBaseFormat, 1f);

                var themeStyle = editor.ThemeStyle;
                // An existing text style factory on the theme is kept; only a missing one is
                // filled from GetTextStyleFactory.
                if (themeStyle.TextStyleFactory == null)
                {
                    themeStyle.TextStyleFactory = GetTextStyleFactory();
                }

                layout.FontCache = fontCache;
                layout.ColorFactory = colorFactory;

                layoutInitialized = false;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ITextHost Host { get; set; }

        /// <summary>
        /// Rebuilds the layout, renderer and TextDocument for the current engine and rewires the
        /// layout events, keeping the chosen autofit policy.
        /// </summary>
        private void OnRenderingEngineChanged(object sender, EventArgs e)
        {
            // The policy is saved, then the field is forced to NoChange so the Autofit assignment
            // at the end sees a change and rebuilds autoFit against the new layout. For example,
            // ShrinkText becomes NoChange, and reassigning ShrinkText creates a new AutoFitScale
            // bound to the new layout.
            TextAutofit oldAutoFit = Autofit;
            autoFitPolicy = TextAutofit.NoChange;

            // The old layout is unhooked and disposed before its replacement is built; it is null
            // only on the first call from the constructor.
            if (layout != null)
            {
                layout.Invalidated -= OnLayoutInvalidated;
                layout.ValidateLayout -= OnValidateLayout;
                layout.LayoutUpdated -= OnLayoutUpdated;
                layout.Dispose();
            }

            // FontCache and ColorFactory still hold the previous instances here (null on the first
            // call); the TextBaseFormat reassignment below replaces them.
            layout = Instances.TextRenderingEngine.CreateLayout(spellCheckedDocument, editor, FontCache, ColorFactory);
            layout.Invalidated += OnLayoutInvalidated;
            layout.ValidateLayout += OnValidateLayout;
            layout.LayoutUpdated += OnLayoutUpdated;
            renderer = Instances.TextRenderingEngine.CreateRenderer(layout);
            textDocument = new TextDocument(editor, layout);

            // Assigning the property to itself reruns the setter, so the new layout receives a
            // fresh font cache and color factory.
            TextBaseFormat = TextBaseFormat;

            // The script analyzer is recreated against the new layout; the constructor first
            // created it with no layout.
            editor.UpdateScriptAnalyzer(Instances.TextRenderingEngine.CreateScriptAnalyzer(layout));

            Autofit = oldAutoFit;
        }

        protected bool AdjustForDpi { get; set; }

        /// <summary>
        /// Handles hit testing, the context menu, dialog codes and the non-client mouse messages
        /// used by the stage scrollbar. Everything else, and any message the handlers decline, goes
        /// to the base control.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch ((Messages)m.Msg)
            {
                case Messages.WM_NCHITTEST:
                    WmNcHitTest(ref m);
                    return;
                case Messages.WM_CONTEXTMENU:
                    WmContextMenu(ref m);
                    return;
                case Messages.WM_GETDLGCODE:
                    WmGetDlgCode(ref m);
                    return;
                case Messages.WM_SETFOCUS:
                    // Gaining focus restarts blinking so the caret shows straight away.
                    ResetCaretBlink();
                    base.WndProc(ref m);
                    return;
                // Each non-client handler returns true when it consumed the message; otherwise
                // normal processing continues.
                case Messages.WM_NCLBUTTONDOWN:
                case Messages.WM_NCLBUTTONDBLCLK:
                    var caught = WmNcMouseDown(ref m);
                    if (!caught)
                    {
                        base.WndProc(ref m);
                    }
                    break;
                case Messages.WM_NCLBUTTONUP:
                    caught = WmNcMouseUp(ref m);
                    if (!caught)
                    {
                        base.WndProc(ref m);
                    }
                    break;
                case Messages.WM_NCMOUSEMOVE:
                    caught = WmNcMouseMove(ref m);
                    if (!caught)
                    {
                        base.WndProc(ref m);
                    }
                    break;
                // When the stage scrollbar is shown, each wheel step scrolls half the layout
                // height, up for a positive delta and down otherwise, clamped to
                // 0..StageScrollableHeight. For example, with height 200, scrollable 350 and
                // offset 0, two steps down give 100, then 200.
                case Messages.WM_MOUSEWHEEL:
                    if (ShowStageScrollbar)
                    {
                        var delta = kernel32.SignedHIWORD(m.WParam);
                        if (delta > 0)
                        {
                            StageScrollOffset = Math.Max(0, Math.Min(StageScrollableHeight, StageScrollOffset - (layout.Bounds.Height / 2)));
                        }
                        else
                        {
                            StageScrollOffset = Math.Max(0, Math.Min(StageScrollableHeight, StageScrollOffset + (layout.Bounds.Height / 2)));
                        }
                        Invalidate();
                    }
                    else
                    {
                        base.WndProc(ref m);
                    }
                    return;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// Continues a thumb drag that began in WmNcMouseDown. It acts only for the scrollbar area
        /// (the 7 that WmNcHitTest returns there) while the mouse is held.
        /// </summary>
        private bool WmNcMouseMove(ref Message message)
        {
            // The wParam of a non-client mouse message carries the hit-test result, so any other
            // area falls through to the base handling.
            if (message.WParam != (IntPtr) 7 || !mouseIsDown)
            {
                return false;
            }

            if (draggingScrollbar)
            {
                var point = MakePoint(message.LParam);
                var layoutPoint = ScreenToLayout(point);
                DragScrollbar(layoutPoint);
                return true;
            }

            return false;
        }

        /// <summary>
        /// lParam packs the signed screen X and Y in its low and high words; the point is returned
        /// in client coordinates.
        /// </summary>
        private Point MakePoint(IntPtr lParam)
        {
            // http://stackoverflow.com/questions/1213799/getting-the-x-and-y-of-the-mouse-cursor-using-wm-nchittest
            var x = kernel32.SignedLOWORD(lParam);
            var y = kernel32.SignedHIWORD(lParam);
            Point point = new Point(x, y);
            Point rtn = PointToClient(point);
            
            return rtn;
        }

        /// <summary>
        /// Ends any scrollbar drag and releases capture when the button is released over the
        /// scrollbar area; other areas are left to the base handler.
        /// </summary>
        private bool WmNcMouseUp(ref Message message)
        {
            if (message.WParam != (IntPtr) 7)
            {
                return false;
            }

            draggingScrollbar = false;
            Capture = false;
            mouseIsDown = false;

            return true;
        }

        /// <summary>
        /// We can get called here but we may not need to do anything
        /// </summary>
        private bool WmNcMouseDown(ref Message message)
        {
            // Only presses over the scrollbar area (7, as set by WmNcHitTest) are handled here.
            if (message.WParam != (IntPtr) 7)
            {
                return false;
            }

            // ScreenToLayout already adds the current stage offset, so the point is in scrolled
            // layout space.
            var point = MakePoint(message.LParam);
            var layoutPoint = ScreenToLayout(point);

            if (ShowStageScrollbar)
            {
                // The bar is shifted by the same offset so it can be compared with that scrolled
                // point.
                var bar = (RectangleF)GetStageScrollbarBounds();
                bar.Offset(0, StageScrollOffset);
                if (bar.Contains(layoutPoint))
                {
                    // The offset is removed again to get stage coordinates, in which the thumb
                    // bounds are computed.
                    var offset = Math.Min(StageScrollableHeight, StageScrollOffset);
                    var stagePoint = (PointF)Point.Round(PointF.Add(layoutPoint, new SizeF(0, -offset)));
                    var barThumbBounds = GetStageScrollbarThumbBounds();

                    // A press on the thumb starts a drag: the start Y and offset are recorded and
                    // the mouse is captured so later moves keep arriving.
                    if (barThumbBounds.Contains(Point.Round(stagePoint)))
                    {
                        dragStart = stagePoint.Y;
                        StartScrollOffset = StageScrollOffset;
                        draggingScrollbar = true;
                        mouseIsDown = true;
                        Capture = true; // so we can manage the drag

                        return true;
                    }
                    else if (barThumbBounds.Top > stagePoint.Y)
                    {
                        // A press above the thumb scrolls up a full layout height; a press below
                        // it (next branch) scrolls down by the same amount, both clamped.
                        StageScrollOffset = Math.Max(0, Math.Min(StageScrollableHeight, StageScrollOffset - layout.Bounds.Height));
                    }
                    else
                    {
                        StageScrollOffset = Math.Max(0, Math.Min(StageScrollableHeight, StageScrollOffset + layout.Bounds.Height));
                    }

                    Invalidate();

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Every WM_GETDLGCODE gets the same fixed result, and the base handler is not called.
        /// </summary>
        private void WmGetDlgCode(ref Message m)
        {
            m.Result = new IntPtr(6);
        }

        /// <summary>
        /// When AllowScroll is off, the pane claims only the points over its text area or its stage
        /// scrollbar. With AllowScroll on, the base control decides.
        /// </summary>
        private void WmNcHitTest(ref Message m)
        {
            if (!AllowScroll)
            {
                var point = MakePoint(m.LParam);
                var layoutPoint = ScreenToLayout(point);

                // The text area is moved by the stage offset to match the scrolled point from
                // ScreenToLayout.
                var layoutBounds = (RectangleF)layout.Bounds;
                layoutBounds.Offset(new PointF(0, StageScrollOffset));
                if (ShowStageScrollbar)
                {
                    var scrollbarBounds = (RectangleF)GetStageScrollbarBounds();
                    scrollbarBounds.Offset(new PointF(0, StageScrollOffset));
                    layoutBounds = layoutBounds.Union(scrollbarBounds);
                    if (scrollbarBounds.Contains(layoutPoint))
                    {
                        // Reporting 7 here is what later routes the matching WM_NCLBUTTON and
                        // WM_NCMOUSEMOVE messages into the scrollbar handlers.
                        m.Result = new IntPtr(7);
                        return;
                    }
                }

                // Points outside the text and scrollbar are reported transparent so they reach the
                // control underneath.
                m.Result = layoutBounds.Contains(layoutPoint) ? HTCLIENT : HTTRANSPARENT;
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// Passes the context menu to Host together with the text range it should act on; without a
        /// Host nothing is shown.
        /// </summary>
        private void WmContextMenu(ref Message m)
        {
            if (Host == null)
            {
                return;
            }

            var point = MakePoint(m.LParam);
            // An lParam of -1 means the menu was opened from the keyboard rather than by a click,
            // so the menu is placed at the bottom-left of the caret instead of at the pointer.
            if (m.LParam == new IntPtr(-1))
            {
                // Host wants this message to decide what to do
                var caretRect = GetCaretRect();

                // The caret rectangle is in layout units; with AdjustForDpi it is divided by the
                // DPI scale before mapping to client coordinates.
                var scaleFactor = (float)(AdjustForDpi ? (1d / DisplayUnit.ScaleFactor) : 1d);
                caretRect = Rectangle.Round(new RectangleF(
                    caretRect.Left * scaleFactor,
                    caretRect.Top * scaleFactor,
                    caretRect.Width * scaleFactor,
                    caretRect.Height * scaleFactor));

                point = BoundsToClient(caretRect).BottomLeft();
            }

            var wordRange = editor.GetWordRange(editor.BeginCaret, editor.EndCaret);

            ITextRange range;
            SpellCheckResult result;
            Range misspelledRange;
            // A misspelling at the caret takes precedence over the plain word range, so the host
            // can offer spelling suggestions for it.
            if (
                spellCheckedDocument.TryGetMisspelledRange(editor.BeginCaret.CharacterIndex, out result,
                    out misspelledRange))
            {
                range = Document.GetRange(misspelledRange.Begin, misspelledRange.End);
            }
            else
            {
                range = Document.GetRange(wordRange.Begin, wordRange.End);
            }

            Host.ShowContextMenu(range, result, point);
        }

        /// <summary>
        /// The getter returns plain text. The setter selects everything and inserts the new string
        /// in its place.
        /// </summary>
        public override string Text
        {
            get
            {
                return editor.Document.Content.Text;
            }
            set
            {
                editor.SelectAll();
                editor.Insert(new StringContent(value), InsertionStyleInheritance.Preserve);
            }
        }

        [Browsable(false)]
        public IEditor Editor
        {
            get { return editor; }
        }

        /// <summary>
        /// Read by IsInputKey, which decides whether Tab stays in the pane.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(true)]
        public bool AcceptsTab
        {
            get { return acceptsTab; }
            set { acceptsTab = value; }
        }

        [Category("Behavior")]
        [DefaultValue(false)]
        public bool AllowScroll { get; set; }

        /// <summary>
        /// Stored on the editor; the pane keeps no copy.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(0)]
        public int MaxLength
        {
            get { return editor.MaxLength; }
            set { editor.MaxLength = value; }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(Color), "Transparent")]
        public override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        /// <summary>
        /// Setting the same value does nothing; otherwise the pane repaints with the new
        /// VerticalAlignmentOffset.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(VerticalAlign), "Top")]
        public VerticalAlign VerticalAlignment
        {
            get { return verticalAlignment; }
            set
            {
                if (verticalAlignment == value)
                {
                    return;
                }

                verticalAlignment = value;
                UpdateInternalTransform();
                Invalidate();
            }
        }

        /// <summary>
        /// The setter stores the policy even while no layout exists; OnRenderingEngineChanged
        /// reassigns it later so it is applied to the new layout.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(TextAutofit), "ShrinkText")]
        public TextAutofit Autofit
        {
            get { return autoFitPolicy; }
            set
            {
                if (autoFitPolicy == value)
                {
                    return;
                }

                autoFitPolicy = value;

                // Only reached before the constructor has built a layout.
                if (layout == null)
                {
                    return;
                }

                // Update resize
                layout.Resize = autoFitPolicy == TextAutofit.ResizeShape;

                // Update autoFit
                switch (autoFitPolicy)
                {
                    // ShrinkText scales span styles only, and ShrinkTextAndParagraphMetrics scales
                    // paragraph metrics as well. Both search scales between 0.01 and 1 in fixed
                    // steps.
                    case TextAutofit.ShrinkText:
                    case TextAutofit.ShrinkTextAndParagraphMetrics: {
                            ScaleStyle scaleStyle = autoFitPolicy == TextAutofit.ShrinkText
                                ? ScaleStyle.Span
                                : ScaleStyle.Both;
                            autoFit = new AutoFitScale(
                                layout, 
                                TextAutoFitConstants.AutoFitScaleStep, 
                                0.01f, 
                                1f, 
                                scaleStyle);
                            break;
                        }
                    // ResizeWidth searches a width from 1 up to half of int.MaxValue, a limit that
                    // stays clear of overflow when widths are added.
                    case TextAutofit.ResizeWidth:
                        autoFit = new AutoFitWidth(layout, 1, int.MaxValue / 2);
                        break;
                    // ResizeShape, FitHeight and NoChange need no fitting object; OnLayoutUpdated
                    // resizes the bounds for the first two.
                    default:
                        autoFit = null;
                        break;
                }

                // Reset these (scale will be 1, remove any transformations)
                layout.Bounds = ToInternalLayoutBounds(layoutBounds, false);
                // The autofit target is the external bounds size, so changing the policy resets
                // any earlier scale or width search.
                if (autoFit != null)
                {
                    autoFit.TargetSize = layoutBounds.Size;
                }

                // Force re-evaluation of autofit policy
                layout.InvalidateContent();
            }
        }

        /// <summary>
        /// Stored on the renderer, so a renderer rebuilt by an engine change drops the value.
        /// </summary>
        [Category("Appearance")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color SelectionHighlightColor
        {
            get { return renderer.SelectionColor; }
            set
            {
                renderer.SelectionColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// With AllowScroll, the layout width follows the client width minus the vertical
        /// scrollbar, in layout units. For example, a client width of 500, a scrollbar of 17 and a
        /// scale of 1.5 give (500 - 17) * 1.5 = 724. The horizontal scrollbar is hidden.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            if (AllowScroll && layout != null)
            {
                Rectangle bounds = LayoutBounds;
                var scaleFactor = AdjustForDpi ? DisplayUnit.ScaleFactor : 1d;
                bounds.Width = (int) ((ClientRectangle.Width - SystemInformation.VerticalScrollBarWidth) * scaleFactor);
                LayoutBounds = bounds;
                HorizontalScroll.Visible = false;
            }

            base.OnResize(e);
        }

        /// <summary>
        /// Sizes the auto-scroll area from the layout width and occupied height converted to client
        /// units, and sets one arrow-button step to one caret height.
        /// </summary>
        private void CalcScroll()
        {
            if (AllowScroll)
            {
                var scaleFactor = AdjustForDpi ? 1d / DisplayUnit.ScaleFactor : 1d;
                AutoScrollMinSize = new Size(
                    (int) (layout.Bounds.Size.Width * scaleFactor),
                    (int) (layout.Occupied.Size.Height * scaleFactor));

                VerticalScroll.SmallChange = (int) (GetCaretRect().Height * scaleFactor);
            }
        }

        [Category("Appearance")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ScrollOnOverflow { get; set; }

        /// <summary>
        /// Only the stage scrollbar counts; Windows Forms auto-scroll bars are not reported.
        /// </summary>
        [Category("Appearance")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasScrollBars
        {
            get { return ShowStageScrollbar; }
        }

        /// <summary>
        /// The getter falls back to ClientRectangle while nothing has been set.
        /// </summary>
        [Category("Appearance")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Rectangle LayoutBounds
        {
            // Returning the fallback does not store it, so layoutBounds stays empty until
            // assigned.
            get
            {
                // Default to the client bounds of this control if this property was not set
                return layoutBounds.IsEmpty ? ClientRectangle : layoutBounds;
            }
            // Assigning the same value still pushes the bounds to the layout with the stage
            // scrollbar width removed, so a scrollbar that appeared or vanished changes the text
            // width. A new value updates the autofit target, sets the layout bounds without that
            // deduction, recomputes auto-scroll and raises ContentsResized.
            set
            {
                // Rebound layout
                if (layoutBounds == value)
                {
                    layout.Bounds = ToInternalLayoutBounds(value, true);
                    return;
                }
                
                layoutBounds = value;
                if (autoFit != null)
                {
                    autoFit.TargetSize = layoutBounds.Size;
                }
                
                // Update transform and inform the control that it still needs to fill all of its client area
                UpdateInternalTransform();
                // OnLayoutUpdated assigns this property after each pass, so a changed size comes
                // back here and can start another layout pass.
                layout.Bounds = ToInternalLayoutBounds(value, false);
                CalcScroll();
                NotifyLayoutSize();
            }
        }

        /// <summary>
        /// Maps the layout bounds corners through LayoutTransform only; the internal rotation and
        /// alignment transform is not applied.
        /// </summary>
        [Category("Appearance")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Rectangle TransformedLayoutBounds
        {
            get
            {
                var points = new[] { LayoutBounds.Location, new Point(LayoutBounds.Right, LayoutBounds.Bottom) };
                LayoutTransform.TransformPoints(points);
                return Rectangle.FromLTRB(points[0].X, points[0].Y, points[1].X, points[1].Y);
            }
        }

        /// <summary>
        /// We may explicitly set this from the toolbox.resize to only our minimum of the text so that we don't clip on export
        /// </summary>
        public Rectangle MinimumLayoutBounds { get; set; }

        /// <summary>
        /// The setter stores clones, so the caller keeps ownership of the matrix it passes in. The
        /// inverse is refreshed at the same time, and the cursor is rebuilt because its shape
        /// depends on this transform.
        /// </summary>
        [Category("Appearance")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Matrix LayoutTransform
        {
            get { return renderTransform; }
            set
            {
                renderTransform?.Dispose();

                renderTransform = value.Clone();
                renderTransformInverse?.Dispose();
                
                renderTransformInverse = value.Clone();
                renderTransformInverse.Invert();

                DisposeCursor();
            }
        }

        /// <summary>
        /// Gets the border around laid out text (in layout space)
        /// </summary>
        public RectangleF Occupied
        {
            get { return layout.Occupied; }
        }

        /// <summary>
        /// Gets the number of lines laid out
        /// </summary>
        public int LineCount
        {
            get { return layout.LineCount; }
        }

        /// <summary>
        /// Safe to call repeatedly; the field is cleared after disposing.
        /// </summary>
        private void DisposeCursor()
        {
            if (iBeamCursor != null)
            {
                iBeamCursor.Dispose();
                iBeamCursor = null;
            }
        }

        /// <summary>
        /// While the format painter is on, the shared painter cursor is shown. Otherwise an I-beam
        /// is built for the current transform and text direction and cached.
        /// </summary>
        public override Cursor Cursor
        {
            get
            {
                if (PainterMode != TextPainterMode.None)
                {
                    return StockResources.GetSharedCursor(StockCursors.FormatTextPainter);
                }

                if (iBeamCursor == null)
                {
                    iBeamCursor = new IBeamCursor(renderTransform, TextDirection);
                }

                return iBeamCursor.Cursor;
            }

            set
            {
                base.Cursor = value;
            }
        }

        /// <summary>
        /// Invalidating autofit makes the next layout pass fit the new content again before
        /// formatting listeners are told.
        /// </summary>
        private void OnContentChanged(object sender, DocumentChangedEventArgs documentChangedEventArgs)
        {
            if (autoFit != null)
            {
                autoFit.Invalidate();
            }

            NotifyFormattingChanged();
        }

        /// <summary>
        /// With AllowScroll, moves the auto-scroll position the least needed to bring the caret
        /// rectangle into the client area. For example, at position (0, -100) a caret at layout Y
        /// 50 lands at -50, so Y becomes -50 and the control scrolls to 50.
        /// </summary>
        private void ScrollToCaret()
        {
            if (AllowScroll)
            {
                // AutoScrollPosition reads back negative; the setter at the end takes positive
                // values, hence the Math.Abs there.
                var autoPosition = AutoScrollPosition;

                Rectangle caretRect = GetCaretRect();

                // Caret is in layout space, so scale up when zoomed out (or down when zoomed in)
                var scaleFactor = (float)(AdjustForDpi ? (1d / DisplayUnit.ScaleFactor) : 1d);

                // Scale the caret value then round
                caretRect = Rectangle.Round(new RectangleF(
                    caretRect.Left * scaleFactor,
                    caretRect.Top * scaleFactor,
                    caretRect.Width * scaleFactor,
                    caretRect.Height * scaleFactor));

                // Caret is in layout space, offset it by the origin's scroll position.
                caretRect.Offset(autoPosition);

                // Each edge is checked separately. A caret taller or wider than the client area
                // ends up aligned to its far edge, because those checks run last.
                if (caretRect.Top < ClientRectangle.Top)
                {
                    autoPosition.Y += -caretRect.Top;
                }

                if (caretRect.Bottom > ClientRectangle.Bottom)
                {
                    autoPosition.Y += ClientRectangle.Bottom - caretRect.Bottom;
                }

                if (caretRect.Left < ClientRectangle.Left)
                {
                    autoPosition.X += -caretRect.Left;
                }

                if (caretRect.Right > ClientRectangle.Right)
                {
                    autoPosition.X += ClientRectangle.Right - caretRect.Right;
                }

                AutoScrollPosition = new Point(Math.Abs(autoPosition.X), Math.Abs(autoPosition.Y));
            }
        }

        /// <summary>
        /// Order matters: with AllowScroll the layout is refreshed first so the caret rectangle is
        /// current, then the target X, blink, auto-scroll and stage scroll are updated, and finally
        /// selection listeners are notified.
        /// </summary>
        private void OnCaretChanged(object sender, CaretChangedEventArgs args)
        {
            if (AllowScroll)
            {
                UpdateLayout();
            }

            UpdateCaretTargetX();

            ResetCaretBlink();
            ScrollToCaret();
            // While the mouse is down, OnMouseMove scrolls to the moving caret itself, so this
            // call is skipped.
            if (!mouseIsDown && CaretIsVisible)
            {
                ForceStageScrollToCaret();
            }

            CheckNotifySelectionChanged();
        }

        /// <summary>
        /// The X is re-recorded only when the rounded caret rectangle differs from the cached one.
        /// </summary>
        private void UpdateCaretTargetX()
        {
            var newExpectedCaretLayout = layout.GetCaretLayout(editor.EndCaret);
            if (Equals(Rectangle.Round(newExpectedCaretLayout), expectedCaretLayout))
            {
                return;
            }

            expectedCaretLayout = Rectangle.Round(newExpectedCaretLayout);
            caretTargetX = expectedCaretLayout.X;
        }

        /// <summary>
        /// Refreshes the cached rectangle for a given caret without changing caretTargetX.
        /// </summary>
        private void UpdateExpectedCaretLayout(Caret caret)
        {
            expectedCaretLayout = Rectangle.Round(layout.GetCaretLayout(caret));
        }

        /// <summary>
        /// Undo and redo can restore misspelled text, so the spell check is rerun.
        /// </summary>
        private void OnUndoRedoChanged(object sender, EventArgs e)
        {
            SpellCheck();
        }

        private void OnCaretInsertSpanStyleChanged(object sender, EventArgs e)
        {
            NotifyFormattingChanged();
        }

        /// <summary>
        /// Restarting the timer shows the caret solid right after any move. It shows only with
        /// focus and no selection.
        /// </summary>
        private void ResetCaretBlink()
        {
            caretBlinkTimer.Stop();

            CaretBlinkVisible = !this.Editor.HasSelection() && Focused;

            caretBlinkTimer.Start();
        }

        /// <summary>
        /// Toggles the caret on each tick. A selection or lost focus stops the timer and leaves the
        /// caret hidden.
        /// </summary>
        private void OnCaretBlinkTimerTick(object sender, EventArgs e)
        {
            var finish = this.Editor.HasSelection() || !Focused;
            if (finish)
            {
                caretBlinkTimer.Stop();
            }

            CaretBlinkVisible = !finish && !CaretBlinkVisible;
        }

        /// <summary>
        /// The state lives on the renderer; assigning an unchanged value does not trigger a
        /// repaint.
        /// </summary>
        private bool CaretBlinkVisible
        {
            get
            {
                return renderer.IsCaretVisible;
            }

            set
            {
                if (CaretBlinkVisible == value)
                {
                    return;
                }

                renderer.IsCaretVisible = value;

                Invalidate();
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            ResetCaretBlink();
        }

        /// <summary>
        /// Leaving the control stops blinking and hides the caret.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);

            caretBlinkTimer.Stop();
            CaretBlinkVisible = false;
        }

        private void OnLayoutInvalidated(object sender, EventArgs e)
        {
            Invalidate();
        }

        /// <summary>
        /// Autofit adjusts while the layout validates, so the scale or width is settled before the
        /// layout is treated as current.
        /// </summary>
        private void OnValidateLayout(object sender, EventArgs e)
        {
            autoFit?.Adjust();
        }

        /// <summary>
        /// A value of -1 keeps the current size for that axis. ResizeShape fits the height to the
        /// occupied text (123.2 becomes 124), and fits the width as well only when not wrapping.
        /// FitHeight takes the client size in layout units, never shorter than the text.
        /// MinimumLayoutBounds only raises axes that are being adjusted.
        /// </summary>
        private void OnLayoutUpdated(object sender, EventArgs e)
        {
            // Both sizes are in internal layout units, with axes swapped for rotated text and the
            // scrollbar width removed.
            var adjustWidth = -1;
            var adjustHeight = -1;
            if (Autofit == TextAutofit.ResizeShape && !layout.Wrap)
            {
                adjustWidth = (int)Math.Ceiling(layout.Occupied.Width);
            }

            switch (Autofit)
            {
                case TextAutofit.ResizeShape:
                    adjustHeight = (int)Math.Ceiling(layout.Occupied.Height);
                    break;
                // FitHeight converts the client size to layout units with the DPI scale.
                case TextAutofit.FitHeight:
                    var scaleFactor = AdjustForDpi ? DisplayUnit.ScaleFactor : 1d;
                    adjustHeight = Math.Max((int)(ClientSize.Height * scaleFactor), (int)layout.Occupied.Height);
                    adjustWidth = (int)(ClientSize.Width * scaleFactor);
                    break;
            }

            // The minimum is converted the same way so both are compared in one unit system.
            var minimumTextBounds = ToInternalLayoutBounds(MinimumLayoutBounds, true);
            if (!minimumTextBounds.IsEmpty)
            {
                // An axis left at -1 stays at -1, so the minimum never forces a resize of an axis
                // that is not being adjusted.
                adjustHeight = adjustHeight >= 0 ? Math.Max(adjustHeight, minimumTextBounds.Height) : -1;
                adjustWidth = adjustWidth >= 0 ? Math.Max(adjustWidth, minimumTextBounds.Width) : -1;
            }

            // An untouched axis keeps its current internal size.
            var bounds = ToInternalLayoutBounds(LayoutBounds, true);

            // The rectangle built in internal units is converted back, which re-adds the scrollbar
            // width and undoes the axis swap. Assigning it through LayoutBounds updates the
            // layout, the autofit target, auto-scroll and ContentsResized.
            LayoutBounds = ToExternalLayoutBounds(new Rectangle(Point.Empty,
                new Size(adjustWidth >= 0 ? adjustWidth : bounds.Width, adjustHeight >= 0 ? adjustHeight : bounds.Height)));

            UpdateCaretTargetX();

            // From here on StageScrollableHeight can report overflow.
            layoutInitialized = true;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            // Can be null if called from constructor with IsVisible = true.
            if (editor == null) return;

            CaretIsVisible = Visible;
        }

        /// <summary>
        /// Stored on the editor, which is why OnVisibleChanged checks that the editor exists before
        /// using this.
        /// </summary>
        protected bool CaretIsVisible
        {
            get { return editor.CaretIsVisible; }
            set { editor.CaretIsVisible = value; }
        }

        /// <summary>
        /// Paints nothing extra while frozen. Otherwise it lays out, paints the text with the stage
        /// offset, draws the stage scrollbar and records the document variables.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (freezeDepth > 0)
            {
                return;
            }

            // Showing or hiding the stage scrollbar changes the width the text gets, so a second
            // pass runs when the first one changes it.
            var showingScrollbar = ShowStageScrollbar;
            UpdateLayout();
            if (showingScrollbar != ShowStageScrollbar)
            {
                UpdateLayout();
            }

            // Prepending means the internal transform (origin, rotation, alignment, DPI,
            // auto-scroll) is applied to layout points first, and LayoutTransform after it.
            using (Matrix baseTransform = renderTransform.Clone())
            {
                baseTransform.Multiply(GetInternalTransform(), MatrixOrder.Prepend);

                using (Matrix viewTransform = baseTransform.Clone())
                {
                    RenderPass renderPass = RenderPass.All;
                    // The clip pass is kept only when overflow scrolls; otherwise overflowing text
                    // is drawn in full.
                    if (!ScrollOnOverflow)
                    {
                        renderPass &= ~RenderPass.Clip;
                    }

                    renderer.Paint(e.Graphics, baseTransform, renderPass, StageScrollOffset);

                    PaintStageScrollbar(e.Graphics, viewTransform);

                    // Variables are taken from the document after each paint.
                    Variables = Document.Variables;
                }
            }
        }

        /// <summary>
        /// The getter pulls a stored value that has become too large back to the scrollable height
        /// and saves the result. Values below zero are not corrected here, so callers clamp when
        /// they assign.
        /// </summary>
        private float StageScrollOffset
        {
            get
            {
                // Can end up out of bounds when window size gets bigger (scrollbar disappears)
                if (stageScrollOffset > StageScrollableHeight)
                {
                    stageScrollOffset = StageScrollableHeight;
                }

                return stageScrollOffset;
            }
            set
            {
                stageScrollOffset = value;
            }
        }

        /// <summary>
        /// Amount of occupied text height beyond the layout height. For example, 500 occupied in
        /// 300 gives 200. It is 0 for empty text or before the first layout pass.
        /// </summary>
        private float StageScrollableHeight
        {
            get
            {
                // Requires layout to be initialized
                if (string.IsNullOrEmpty(Document.Text) || !layoutInitialized)
                {
                    return 0;
                }

                return Math.Max(0, layout.Occupied.Height - layout.Bounds.Height);
            }
        }

        /// <summary>
        /// Needs both the ScrollOnOverflow opt-in and actual overflow.
        /// </summary>
        private bool ShowStageScrollbar
        {
            get { return ScrollOnOverflow && StageScrollableHeight > 0; }
        }

        /// <summary>
        /// Scrolls the stage just enough to show the given caret, or the end caret when none is
        /// given; nothing happens when the scrollbar is hidden or the caret is already in view.
        /// </summary>
        private void ForceStageScrollToCaret(Caret? caret = null)
        {
            if (!ShowStageScrollbar)
            {
                return;
            }

            // The layout is refreshed so the caret rectangle reflects the latest edit.
            UpdateLayout();

            var viewBounds = (RectangleF)layout.Bounds;
            viewBounds.Offset(new PointF(0, StageScrollOffset));

            // It looks more natural if the caret appears at the bottom when the user types
            // a carriage return. This hack makes sure the caret shows at the bottom.
            var caretRect = layout.GetCaretLayout(caret ?? editor.EndCaret);
            if (viewBounds.Contains(caretRect))
            {
                return;
            }

            // Don't flicker when stage scroll is already 0
            if (FloatingPointHelper.Equal(StageScrollableHeight, 0))
            {
                StageScrollOffset = 0;
            }
            else if (caretRect.Bottom >= viewBounds.Bottom)
            {
                // A caret below the view puts its bottom on the view bottom. For example, with
                // height 300 and caret bottom 340.4, the offset becomes ceil(40.4) = 41.
                StageScrollOffset = Math.Max(0, Math.Min(StageScrollableHeight, (float)Math.Ceiling(caretRect.Bottom - layout.Bounds.Height)));
            }
            else
            {
                // A caret above the view puts its top on the view top.
                StageScrollOffset = Math.Max(0, Math.Min(StageScrollableHeight, caretRect.Top));
            }
        }

        /// <summary>
        /// Draws a half-transparent white rounded track with corner radius 3 and a half-transparent
        /// thumb on top. The thumb colour depends on a feature check.
        /// </summary>
        private void PaintStageScrollbar(Graphics graphics, Matrix transform)
        {
            // Requires layout to be initialized
            if (!ShowStageScrollbar)
            {
                return;
            }

            // The transform is multiplied into the Graphics, so the bar is drawn in layout
            // coordinates before the stage offset.
            graphics.MultiplyTransform(transform);

            graphics.SmoothingMode = SmoothingMode.AntiAlias;

            var barBounds = GetStageScrollbarBounds();

            var radiusBounds = 3;
            using (
                var barBackPath = RoundedRectanglePath.GetRoundedRectanglePath(barBounds, radiusBounds, Zaldaren.Drawing.Drawing2D.RoundedCorner.All))
            {
                using (var barBackBrush = new SolidBrush(Color.FromArgb(128, Color.White)))
                {
                    graphics.FillPath(barBackBrush, barBackPath);

                    using (
                        var barChoicePath = RoundedRectanglePath.GetRoundedRectanglePath(GetStageScrollbarThumbBounds(),
                            radiusBounds, Zaldaren.Drawing.Drawing2D.RoundedCorner.All))
                    {
                        using (
                            var barChoiceBrush =
                                new SolidBrush(Color.FromArgb(128, Features.ContentLibraryPackaging.IsAvailable() ? Color.Magenta : Color.Black)))
                        {
                            graphics.FillPath(barChoiceBrush, barChoicePath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A 7-wide track placed 7 to the right of the text, 14 in all, which is the width that
        /// ToInternalLayoutBounds and ToExternalLayoutBounds reserve.
        /// </summary>
        private Rectangle GetStageScrollbarBounds()
        {
            return new Rectangle(layout.Bounds.Right + 7, layout.Bounds.Top, 7, layout.Bounds.Height);
        }

        /// <summary>
        /// Thumb height is the track height times the visible fraction; its offset is the free
        /// track length times the scroll fraction. For example, 300 visible of 600 gives a 150
        /// thumb, and an offset of 150 of 300 puts it at (300 - 150) * 150 / 300 = 75.
        /// </summary>
        private Rectangle GetStageScrollbarThumbBounds()
        {
            var barThumbSizeRatio =
                Math.Min(
                    1d,
                    layout.Bounds.Height / layout.Occupied.Height);

            Rectangle barThumbBounds = GetStageScrollbarBounds();

            barThumbBounds.Height =
                (int)Math.Round(layout.Bounds.Height * barThumbSizeRatio);

            var barThumbOffset =
                (int)Math.Round(((layout.Bounds.Height - barThumbBounds.Height) * StageScrollOffset) / StageScrollableHeight);

            barThumbBounds.Offset(0, barThumbOffset);

            return barThumbBounds;
        }

        /// <summary>
        /// A host that handles input keys decides first. Otherwise, with Shift and Control removed,
        /// Tab follows AcceptsTab, arrow keys stay in the pane, and everything else is left to the
        /// base control.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            // Override base default which will almost universaly return true in SW
            var isInput = (Host as ITextInputKeyHandler)?.IsInputKey(keyData);
            if (isInput.HasValue)
            {
                return isInput.Value;
            }

            switch (keyData & ~Keys.Shift & ~Keys.Control)
            {
                case Keys.Tab:
                    return AcceptsTab;
                case Keys.Left: case Keys.Right: case Keys.Up: case Keys.Down:
                    return true;
            }

            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// Swaps the key code and keeps the modifier bits. It returns whether it swapped, so a
        /// caller can stop after the first match instead of swapping a key twice.
        /// </summary>
        private static bool ReplaceKeys(ref Keys keys, Keys oldKeys, Keys newKeys)
        {
            if ((keys & Keys.KeyCode) == oldKeys)
            {
                keys = newKeys | (keys & Keys.Modifiers);
                return true;
            }
            return false;
        }

        /// <summary>
        /// For rotated text, each arrow key is remapped so it moves the caret along the rotated
        /// axes; Rotated90 maps Left to Down, for example. Other directions return the keys
        /// unchanged.
        /// </summary>
        private Keys TranslateKeys(Keys keys)
        {
            switch (TextDirection)
            {
                // Relatively simple reassignment, since left/right/up/down are the only ones we care about
                case TextDirection.Rotated90:
                    if (ReplaceKeys(ref keys, Keys.Left, Keys.Down))
                    {
                        break;
                    }
                    if (ReplaceKeys(ref keys, Keys.Right, Keys.Up))
                    {
                        break;
                    }
                    if (ReplaceKeys(ref keys, Keys.Up, Keys.Left))
                    {
                        break;
                    }
                    if (ReplaceKeys(ref keys, Keys.Down, Keys.Right))
                    {
                        break;
                    }
                    break;

                case TextDirection.Rotated270:
                    if (ReplaceKeys(ref keys, Keys.Left, Keys.Up))
                    {
                        break;
                    }
                    if (ReplaceKeys(ref keys, Keys.Right, Keys.Down))
                    {
                        break;
                    }
                    if (ReplaceKeys(ref keys, Keys.Up, Keys.Right))
                    {
                        break;
                    }
                    if (ReplaceKeys(ref keys, Keys.Down, Keys.Left))
                    {
                        break;
                    }
                    break;
            }
            return keys;
        }

        /// <summary>
        /// Lets another control forward key presses to this pane.
        /// </summary>
        public void ProcessKeyPress(KeyPressEventArgs e)
        {
            OnKeyPress(e);
        }

        /// <summary>
        /// The editor receives the current line's home caret along with the character.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            editor.OnKeyPress(e.KeyChar, layout.GetLineHomeCaret());

            // So we don't play the default windows bell
            e.Handled = true;
        }

        /// <summary>
        /// Takes a client-area point, the form used by mouse events and by MakePoint, and returns
        /// it in scrolled layout space.
        /// </summary>
        public PointF ScreenToLayout(Point location)
        {
            var points = new PointF[] { location };

            using (var transform = GetScreenToLayoutMatrix())
            {
                transform.TransformPoints(points);

                // The offset is clamped again because the stored value can lag behind a shrinking
                // layout.
                if (ShowStageScrollbar)
                {
                    // StageScrollOffset could be out of bounds if the layout occupied drastically shrunk or window enlarged.
                    var offset = Math.Max(0, Math.Min(StageScrollableHeight, StageScrollOffset));
                    points[0] = PointF.Add(points[0], new SizeF(0, offset));
                }

                return points[0];
            }
        }

        /// <summary>
        /// Inverse of the paint transform: LayoutTransform is undone first, then the internal
        /// transform. The caller owns the returned matrix and must dispose it.
        /// </summary>
        public Matrix GetScreenToLayoutMatrix()
        {
            var result = GetInternalTransformInverse().Clone();
            result.Multiply(renderTransformInverse, MatrixOrder.Prepend);

            return result;
        }

        /// <summary>
        /// Focuses the pane and finds the caret under the pointer. A left click before
        /// nextClickTime selects the paragraph; Shift extends from the begin caret; any other left
        /// click places the caret.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            base.OnMouseDown(e);

            var point = ScreenToLayout(e.Location);
            mouseDownCaret = layout.GetCaretForPoint(point);

            // Left mouse button is used for editing
            if (e.Button == MouseButtons.Left)
            {
                if (DateTime.Now <= nextClickTime)
                {
                    nextClickTime = DateTime.MinValue;

                    editor.SelectParagraph();
                }
                else if (ModifierKeys == Keys.Shift)
                {
                    // With Shift, the anchor becomes the existing begin caret so a drag extends
                    // the current selection.
                    editor.SetCaret(editor.BeginCaret, mouseDownCaret);
                    mouseDownCaret = editor.BeginCaret;
                }
                else
                {
                    SetCaretByMouse(mouseDownCaret);
                }

                // Resets the per-drag state that OnMouseMove uses for word snapping.
                mouseIsDown = true;
                canAutoSelect = true;
                snapToWord = false;
                snapFirst = false;
                lastMouseMoveCaretIndex = -1;
            }
            else if (!editor.HasSelection() || !editor.SelectionRange().Contains(mouseDownCaret.EditIndex))
            {
                // Other buttons move the caret only when clicking outside the current selection,
                // so a right click inside it keeps it for the context menu.
                SetCaretByMouse(mouseDownCaret);
            }
        }

        /// <summary>
        /// A caret inside a boxed span selects the whole span, so the span is handled as one unit;
        /// anywhere else the caret collapses to the point.
        /// </summary>
        private void SetCaretByMouse(Caret caretPos)
        {
            Range r;
            bool inBox = editor.IsCaretInsideBoxedSpan(caretPos, out r);
            
            Caret begin = inBox ? new Caret(r.Begin, 0) : caretPos;
            Caret end = inBox ? new Caret(r.End, 0) : caretPos;
            
            editor.SetCaret(begin, end);
        }

        /// <summary>
        /// Builds the drag selection from mouseDownCaret to the caret under the pointer, snapping
        /// to whole words while the drag keeps moving away from the anchor.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Only notify content part on move with mouse down
            if (!mouseIsDown)
            {
                return;
            }

            // Scrollbar drags are routed before any text handling.
            var point = ScreenToLayout(e.Location);

            if (draggingScrollbar)
            {
                DragScrollbar(point);
                return;
            }

            // An empty document has nothing to select.
            if (string.IsNullOrEmpty(editor.Document.Content.Text))
            {
                return;
            }

            IScriptAnalysis analysis = editor.ScriptAnalysis;
            Caret caret = layout.GetCaretForPoint(point);

            // Shift is down so set the start selection point to the caret
            if (ModifierKeys == Keys.Shift && lastMouseMoveCaretIndex == -1)
            {
                lastMouseMoveCaretIndex = caret.EditIndex;
                return;
            }

            // True when the pointer is at or after the anchor, that is, dragging forward.
            var editingControlPoint = caret >= mouseDownCaret;

            // Back on the anchor, the selection collapses, but only once an earlier move has
            // happened.
            if (mouseDownCaret == caret)
            {
                // Only set caret if no range is selected
                if (lastMouseMoveCaretIndex != -1)
                {
                    editor.SetCaret(mouseDownCaret);
                }

                return;
            }

            var range = new Range(mouseDownCaret.EditIndex, caret.EditIndex);
            Range mouseDownWordRange = editor.GetWordRange(mouseDownCaret, mouseDownCaret);
            Range caretWordRange = editor.GetWordRange(caret, caret);

            // Moving back toward the anchor during a drag turns word auto-selection off until the
            // next mouse down.
            if (lastMouseMoveCaretIndex != -1)
            {
                if (editingControlPoint && lastMouseMoveCaretIndex > caret.EditIndex)
                {
                    canAutoSelect = false;
                }

                if (!editingControlPoint && lastMouseMoveCaretIndex < caret.EditIndex)
                {
                    canAutoSelect = false;
                }
            }

            Caret mouseDownNextWordBegin = analysis.NextWordBegin(mouseDownCaret);

            // Snapping to the anchor word is released when the pointer comes back inside that word
            // from either side.
            if (snapToWord)
            {
                if (editingControlPoint && caret <= mouseDownNextWordBegin)
                {
                    snapToWord = false;
                }

                if (!editingControlPoint && caret.EditIndex >= mouseDownWordRange.Begin)
                {
                    snapToWord = false;
                }

                if (snapToWord)
                {
                    range = range.Include(new Range(mouseDownWordRange.Begin, mouseDownNextWordBegin.EditIndex));
                }
            }

            // Once the pointer leaves the anchor word, the selection grows to whole words: going
            // forward past the next word start snaps the end to the next word, and going backward
            // snaps the start to the word start.
            if (canAutoSelect)
            {
                if (caretWordRange != mouseDownWordRange)
                {
                    if (!editingControlPoint && caret.EditIndex < mouseDownWordRange.Begin)
                    {
                        range = range.Include(new Range(mouseDownWordRange.Begin, mouseDownNextWordBegin.EditIndex));
                        snapToWord = true;
                    }

                    if (editingControlPoint && caret.EditIndex >= mouseDownNextWordBegin.EditIndex + 1 ||
                        !editingControlPoint && caret.EditIndex < mouseDownWordRange.Begin)
                    {
                        range = range.Include(mouseDownWordRange);
                        snapToWord = true;

                        if (editingControlPoint && caretWordRange.Begin < caret.EditIndex + (snapFirst ? 1 : -1))
                        {
                            range =
                                new Range(mouseDownWordRange.Begin,
                                    analysis.NextWordBegin(caret).EditIndex);
                            snapFirst = true;
                        }
                        else if (!editingControlPoint && caret.EditIndex < mouseDownWordRange.Begin)
                        {
                            // The word lookup runs only for caret indexes within the analyzed
                            // character count.
                            if (caret.EditIndex <= analysis.CharCount)
                            {
                                range =
                                    new Range(analysis.WordBegin(caret).EditIndex,
                                        mouseDownNextWordBegin.EditIndex);
                                snapFirst = true;
                            }
                        }
                        else
                        {
                            snapFirst = false;
                        }
                    }
                }
            }

            // A pointer inside a boxed span pulls the whole span into the selection.
            Range boxedRange;
            range = editor.IsCaretInsideBoxedSpan(caret, out boxedRange) ? range.Include(boxedRange) : range;

            // The flag is true for a backward drag.
            editor.SetSelection(range, mouseDownCaret.EditIndex > caret.EditIndex);

            // In the case that we are holding the mouse down while handling keyboard events
            ForceStageScrollToCaret(caret);

            lastMouseMoveCaretIndex = caret.EditIndex;
        }

        /// <summary>
        /// Turns pointer movement since the drag began into a scroll offset. The point arrives with
        /// the current offset added, which is removed to get stage Y. For example, moving 30 with a
        /// 150-high thumb on a 300-high layout adds 30 / 150 * 300 = 60 to the starting offset.
        /// </summary>
        private void DragScrollbar(PointF layoutPoint)
        {
            var adjsutedDragStart = layoutPoint.Y - Math.Max(0, Math.Min(StageScrollableHeight, StageScrollOffset)) - dragStart;
            var delta = (adjsutedDragStart / GetStageScrollbarThumbBounds().Height) * layout.Bounds.Height;
            StageScrollOffset = Math.Max(0, Math.Min(StageScrollableHeight, StartScrollOffset + delta));
            Invalidate();
        }

        /// <summary>
        /// Ends any drag. With the format painter on, the captured style is applied to the
        /// selection, or to the word at the caret when nothing is selected; Once mode then turns
        /// itself off.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            mouseIsDown = false;
            draggingScrollbar = false;

            base.OnMouseUp(e);

            if (PainterMode != TextPainterMode.None && painterState != null)
            {
                var range = editor.SelectionRange();
                if (!editor.HasSelection())
                {
                    range = editor.GetWordRange(editor.BeginCaret, editor.EndCaret);
                }

                editor.Document.Apply(range, painterState);
            }

            if (PainterMode == TextPainterMode.Once)
            {
                PainterMode = TextPainterMode.None;
            }
        }

        /// <summary>
        /// Double clicks on the stage scrollbar are ignored. Otherwise the word is selected and a
        /// triple-click window opens for the system double-click time.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            var point = ScreenToLayout(e.Location);

            if (ShowStageScrollbar)
            {
                var bar = (RectangleF)GetStageScrollbarBounds();
                bar.Offset(0, StageScrollOffset);
                if (bar.Contains(point))
                {
                    return;
                }
            }

            editor.SelectWord();
            nextClickTime = DateTime.Now + new TimeSpan(0, 0, 0, 0, SystemInformation.DoubleClickTime);
        }

        /// <summary>
        /// Text direction affects the layout, so the content is laid out again.
        /// </summary>
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            layout.InvalidateContent();
        }

        /// <summary>
        /// The undo and redo members below forward to the editor through its IUndoRedo interface.
        /// </summary>
        public void Undo()
        {
            ((IUndoRedo)editor).Undo();
        }

        public bool CanUndo
        {
            get { return ((IUndoRedo)editor).CanUndo; }
        }

        public string UndoActionName
        {
            get { return ((IUndoRedo)editor).UndoActionName; }
        }

        public void Redo()
        {
            ((IUndoRedo)editor).Redo();
        }

        public bool CanRedo
        {
            get { return ((IUndoRedo)editor).CanRedo; }
        }

        public string RedoActionName
        {
            get { return ((IUndoRedo)editor).RedoActionName; }
        }

        public IFontCache FontCache { get { return fontCache; } }

        public IColorFactory ColorFactory { get { return colorFactory; } }

        /// <summary>
        /// Subscribers attach straight to the editor's event, so the sender they receive is the
        /// editor.
        /// </summary>
        public event EventHandler UndoRedoChanged
        {
            add { editor.UndoRedoChanged += value; }
            remove { editor.UndoRedoChanged -= value; }
        }

        public ITextDocument Document
        {
            get { return textDocument; }
        }

        /// <summary>
        /// Does not include content width/ etc. Includes font formatting information and scaled font size
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Rtf
        {
            // The getter writes content with the editor's theme style, font cache and color
            // factory.
            get { return RtfConverter.ContentToRtf(editor.Document.Content, editor.Document.ThemeStyle, editor.FontCache, editor.ColorFactory); }
            set
            {
                // A theme style is given to the parser only when a custom base format is in use.
                var themeStyle = TextBaseFormat is DefaultTextBaseFormat ? null : editor.Document.ThemeStyle;
                var document = RtfConverter.RtfToContent(value, colorFactory, themeStyle, false);
                // Unparsable RTF throws before any content is cleared, so the pane is left
                // unchanged.
                if (document == null)
                {
                    throw new ArgumentException("Could not load RTF", "Rtf");
                }

                editor.Clear();
                editor.Insert(document, InsertionStyleInheritance.Preserve);
            }
        }

        /// <summary>
        /// Exports the content as formatted text wrapped to the given width.
        /// </summary>
        public string ToFormattedText(int width, TextConvertType textConvertType)
        {
            return TextConverter.ContentToFormattedText(
                editor.Document.Content,
                editor.Document.ThemeStyle,
                editor.FontCache,
                editor.ColorFactory,
                width,
                textConvertType,
                editor.TextStyleFactory,
                editor.ScriptAnalysis,
                true);
        }

        /// <summary>
        /// The content is wrapped with the layout's font fallback ranges so the exporter receives
        /// them along with the text.
        /// </summary>
        public JObject ToFormattedJObject()
        {
            return TextConverter.ContentToFormattedJObject(
                new FallbackContent(editor.Document.Content, layout.GetFontFallbackRanges()),
                editor.Document.ThemeStyle,
                editor.FontCache,
                editor.ColorFactory,
                editor.TextStyleFactory,
                editor.ScriptAnalysis);
        }

        public FontMetrics GetFontMetrics(string fontFamily, FontStyle fontStyle, double fontSize)
        {
            return Instances.TextRenderingEngine.GetFontMetrics(fontFamily, fontStyle, fontSize);
        }

        public string FamilyNameFromPlaceholder(string fontFamily)
        {
            return FontCache.FamilyNameFromPlaceholder(fontFamily);
        }

        public Control Control
        {
            get { return this; }
        }

        /// <summary>
        /// Ime = Input Method Editor
        /// </summary>
        public bool IsIme
        {
            // Any mode other than NoControl counts as an input method editor being in use.
            get { return ImeMode != ImeMode.NoControl; }
        }

        /// <summary>
        /// Initialized here means the control is neither disposed nor hidden.
        /// </summary>
        public bool IsInitialized
        {
            get
            {
                var control = Control;
                return control != null 
                    && !control.IsDisposed 
                    && control.Visible;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Wrap
        {
            get { return layout.Wrap; }
            set { layout.Wrap = value; }
        }

        /// <summary>
        /// Changing the direction swaps the layout axes through ToInternalLayoutBounds, repaints,
        /// and rebuilds the cursor for the new orientation.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TextDirection TextDirection
        {
            get
            {
                return textDirection;
            }
            set
            {
                if (textDirection != value)
                {
                    textDirection = value;
                    UpdateInternalTransform();

                    // Update layout adding or subtracting offset needed for different direction/alignment
                    layout.Bounds = ToInternalLayoutBounds(LayoutBounds, true);

                    Invalidate();
                    DisposeCursor();
                }
            }
        }

        /// <summary>
        /// Builds the layout-to-control transform: move to the LayoutBounds origin, rotate, shift
        /// for vertical alignment, scale for DPI, then apply auto-scroll. The caller owns the
        /// returned matrix.
        /// </summary>
        private Matrix GetInternalTransform()
        {
            var transform = new Matrix();

            var location = new PointF(LayoutBounds.Left, LayoutBounds.Top);
            int angle = 0;
            // After a 90-degree turn the text would lie left of the origin, so the origin moves
            // right by the layout height. For example, bounds at (10, 20) with a layout height of
            // 100 translate to (110, 20).
            if (TextDirection == TextDirection.Rotated90)
            {
                angle = 90;
                location += new SizeF(layout.Bounds.Height, 0);
            }
            // For 270 degrees the origin moves down by the layout width, plus the 14 reserved for
            // the stage scrollbar when it is shown.
            if (TextDirection == TextDirection.Rotated270)
            {
                angle = 270;
                location += new SizeF(0, layout.Bounds.Width + (ShowStageScrollbar ? 14 : 0));
            }

            transform.Translate(location.X, location.Y);
            transform.Rotate(angle);
            transform.Translate(0, VerticalAlignmentOffset);
            if (AdjustForDpi)
            {
                transform.Scale((float)(1d / DisplayUnit.ScaleFactor), (float)(1d / DisplayUnit.ScaleFactor));
            }

            // The auto-scroll position is scaled back into layout units because it is applied
            // after the DPI scale.
            if (AllowScroll)
            {
                var scaleFactor = (float)(AdjustForDpi ? DisplayUnit.ScaleFactor : 1d);
                transform.Translate(AutoScrollPosition.X * scaleFactor, AutoScrollPosition.Y * scaleFactor);
            }

            return transform;
        }

        /// <summary>
        /// The caller owns the returned matrix.
        /// </summary>
        private Matrix GetInternalTransformInverse()
        {
            var result = GetInternalTransform().Clone();
            result.Invert();

            return result;
        }

        /// <summary>
        /// Maps a layout-space rectangle to client coordinates through the same transform used for
        /// painting, using its top-left and bottom-right corners.
        /// </summary>
        public Rectangle BoundsToClient(Rectangle bounds)
        {
            using (Matrix viewTransform = renderTransform.Clone())
            {
                viewTransform.Multiply(GetInternalTransform(), MatrixOrder.Prepend);

                var points = new[] { bounds.Location, new Point(bounds.Right, bounds.Bottom) };
                viewTransform.TransformPoints(points);
                return Rectangle.FromLTRB(points[0].X, points[0].Y, points[1].X, points[1].Y);
            }
        }

        /// <summary>
        /// Offsets vertical position 
        /// </summary>
        private float VerticalAlignmentOffset
        {
            // The slack is the internal layout height minus the occupied height. For example, 300
            // - 200 = 100 gives 0 for top, 50 for middle and 100 for bottom.
            get
            {
                var offset = ToInternalLayoutBounds(LayoutBounds, true).Height - layout.Occupied.Height;
                switch (VerticalAlignment)
                {
                    case VerticalAlign.Top:
                        offset = 0;
                        break;
                    case VerticalAlign.Middle:
                        offset /= 2;
                        break;
                    case VerticalAlign.Bottom:
                        // With overflow scrolling, bottom-aligned text that is taller than the box
                        // stays top-anchored, so the scrollbar starts at its first line.
                        if (ScrollOnOverflow)
                        {
                            offset = Math.Max(0, offset);
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("VerticalAlignment") {
                            Data =
                            {
                                {"VerticalAlignment", VerticalAlignment.ToHumanReadableString()}
                            }
                        };
                }

                return offset;
            }
        }

        private void UpdateInternalTransform()
        {
        }

        /// <summary>
        /// Converts control bounds to layout bounds: the origin is dropped, the axes are swapped
        /// for rotated text, and, when requested and needed, 14 is taken off for the stage
        /// scrollbar. For example, 400x300 rotated 90 with overflow becomes 286 wide and 400 high.
        /// </summary>
        private Rectangle ToInternalLayoutBounds(Rectangle bounds, bool checkScrollbar)
        {
            bounds.Location = Point.Empty;

            if (TextDirectionIsRotatedVertical)
            {
                var t = bounds.Height;
                bounds.Height = bounds.Width;
                bounds.Width = t;
            }

            if (checkScrollbar && StageScrollableHeight > 0 && ScrollOnOverflow)
            {
                bounds.Width -= 14;
            }

            return bounds;
        }

        /// <summary>
        /// Reverse of ToInternalLayoutBounds. The LayoutBounds origin is restored, the 14 added
        /// back and the axes swapped; for rotated text the new size is anchored to the bottom edge
        /// (270) or the right edge (90), where rotated lines begin.
        /// </summary>
        private Rectangle ToExternalLayoutBounds(Rectangle bounds)
        {
            bounds.Location = LayoutBounds.Location;

            if (StageScrollableHeight > 0 && ScrollOnOverflow)
            {
                bounds.Width += 14;
            }

            if (TextDirectionIsRotatedVertical)
            {
                var t = bounds.Height;
                bounds.Height = bounds.Width;
                bounds.Width = t;

                if (TextDirection == TextDirection.Rotated270)
                {
                    bounds.Offset(0, LayoutBounds.Height - bounds.Height);
                }
                if (TextDirection == TextDirection.Rotated90)
                {
                    bounds.Offset(LayoutBounds.Width - bounds.Width, 0);
                }
            }

            return bounds;
        }

        /// <summary>
        /// Switching the painter on captures the style at the caret, or of the first selected run,
        /// stacked over the block's base span style and the theme base style, with the link removed
        /// so links are not painted. PainterModeChanged fires on every real change.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TextPainterMode PainterMode
        {
            get { return painterMode; }
            set
            {
                if (painterMode != value)
                {
                    painterMode = value;

                    if (painterMode == TextPainterMode.None)
                    {
                        painterState = null;
                    }
                    else
                    {
                        // Find current selection style
                        ISpanStyle current = editor.HasSelection()
                            ? editor.Document.GetSpanStyles(editor.SelectionRange()).First().Value
                            : editor.CaretInsertSpanStyle;
                        IBlockStyle currentBlock = editor.HasSelection()
                            ? editor.Document.GetBlockStyles(editor.SelectionRange()).First().Value
                            : editor.Document.Content.BlockStyleAt(editor.BeginCaret.CharacterIndex);

                        current = SpanStyles.Stacked(current, currentBlock.BaseSpanStyle);

                        painterState = new Text.SpanStyle(SpanStyles.Stacked(current, editor.Document.ThemeStyle.BaseSpanStyle))
                        {
                            LinkId = null
                        };
                    }

                    if (PainterModeChanged != null)
                    {
                        PainterModeChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        [DefaultValue(false)]
        public bool SpellCheckEnabled { get; set; }

        public void SelectAll()
        {
            editor.SelectAll();
        }

        /// <summary>
        /// Selects from start to start plus length; the selection runs forward.
        /// </summary>
        public void Select(int selectionStart, int selectionLength)
        {
            editor.SetSelection(new Range(selectionStart, selectionStart + selectionLength), false);
        }

        /// <summary>
        /// Takes a client point and returns the character index of the nearest caret.
        /// </summary>
        public int GetCharIndexFromPosition(Point pt)
        {
            return layout.GetCaretForPoint(ScreenToLayout(pt)).CharacterIndex;
        }

        public void ClearUndo()
        {
            editor.ClearChangeStack();
        }

        /// <summary>
        /// Runs layout outside painting with a temporary Graphics for measurement.
        /// </summary>
        public void UpdateLayout()
        {
            // From http://forums.codeguru.com/showthread.php?518619-Invalidate-appears-to-call-OnPaint
            using (Graphics graphics = CreateGraphics())
            {
                layout.UpdateLayout(graphics);
            }
        }

        /// <summary>
        /// Brackets a group of editor changes; each call must be paired with EndTransaction.
        /// </summary>
        public void BeginTransaction()
        {
            editor.BeginTransaction();
        }

        public void EndTransaction()
        {
            editor.EndChangeTransaction();
        }

        public void PauseUndoRedoHistory()
        {
            editor.PauseUndoRedoHistory();
        }

        public void RestartUndoRedoHistory()
        {
            editor.RestartUndoRedoHistory();
        }

        /// <summary>
        /// Paints to a device context for output outside the control. The spell-check data is
        /// refreshed first, shadows are drawn only on request, and a non-null path gets a renderer
        /// that writes into it.
        /// </summary>
        public void Draw(IntPtr hDc, bool renderShadows = false, GraphicsPath graphicsPath = null)
        {
            IRenderer targetRenderer = graphicsPath == null ?
                renderer :
                Instances.TextRenderingEngine.CreateGraphicsPathRenderer(layout, graphicsPath);

            spellCheckedDocument.Invalidate();
            SpellCheck();

            RenderPass renderPass = RenderPass.All;
            if (!renderShadows)
            {
                renderPass &= ~RenderPass.Shadow;
            }
            if (!ScrollOnOverflow)
            {
                renderPass &= ~RenderPass.Clip;
            }

            // As in OnPaint, a second layout pass runs when the first one toggles the stage
            // scrollbar.
            var showingScrollbar = ShowStageScrollbar;
            layout.UpdateLayout(hDc);
            if (showingScrollbar != ShowStageScrollbar)
            {
                layout.UpdateLayout(hDc);
            }
            using (Matrix baseTransform = renderTransform.Clone())
            {
                baseTransform.Multiply(GetInternalTransform(), MatrixOrder.Prepend);

                using (Matrix viewTransform = baseTransform.Clone())
                {
                    targetRenderer.Paint(hDc, baseTransform, renderPass, StageScrollOffset);
                    
                    if (!ShowStageScrollbar)
                    {
                        return;
                    }

                    // The scrollbar is drawn through a Graphics wrapping the same device context.
                    using (var graphics = Graphics.FromHdc(hDc))
                    {
                        PaintStageScrollbar(graphics, viewTransform);
                    }
                }
            }
        }

        /// <summary>
        /// Drops all spell-check results, recomputes them, and re-lays out so the underlines
        /// update.
        /// </summary>
        void ITextControl.SpellCheck()
        {
            spellCheckedDocument.Invalidate();
            SpellCheck();
            layout.InvalidateContent();
        }

        /// <summary>
        /// With spell checking on, Host must be set, because its spell checker is used directly.
        /// </summary>
        private void SpellCheck()
        {
            if (!SpellCheckEnabled)
            {
                return;
            }

            spellCheckedDocument.Update(Host.SpellChecker);
        }

        /// <summary>
        /// Runs autocorrect on the word that was just finished and puts the caret back where it
        /// was, shifted by the change in length. For example, "u " with the caret at 2, corrected
        /// to "you", moves the caret to 2 + 3 - 1 = 4.
        /// </summary>
        private void OnWordTyped(object sender, EventArgs e)
        {
            if (!SpellCheckEnabled || !Host.SpellChecker.AutoCorrect)
            {
                return;
            }

            // Find AutoCorrect rule and apply:

            // Check the word that was just typed (between current caret index and one before that)
            var beforeIndex = Math.Max(editor.BeginCaret.EditIndex - 2, 0); // before the space. Don't want to check for autocomplete fix with a space immediately after
            // Starting two back from the caret skips the space just typed, so the search begins
            // inside the word.
            var autoCorrected = spellCheckedDocument.FindAutoChangedWord(Host.SpellChecker, beforeIndex);
            if (autoCorrected.Value == null)
            {
                return;
            }

            var oldCaretIndex = editor.BeginCaret.EditIndex;

            // Replace the word contained with the suggested word from the dictionary
            Document.GetRange(autoCorrected.Key.Begin, autoCorrected.Key.End).Text = autoCorrected.Value;

            // Set caret position to before fix was applied, or if fix goes past current index, just set caret to end of pasted fix
            var correctedCaret = new Caret(oldCaretIndex + autoCorrected.Value.Length - autoCorrected.Key.Length, 0);
            editor.SetCaret(correctedCaret);
        }

        #region Find Helper

        /// <summary>
        /// Replaces curly single and double quotes with straight ones. Each swap is one character
        /// for one, so indexes in the cleaned text match the original.
        /// </summary>
        public static string CleanTextForFind(string contentText)
        {
            var cleanText = new StringBuilder(contentText);
            cleanText.Replace("’", "'");
            cleanText.Replace("‘", "'");
            cleanText.Replace("“", "\"");
            cleanText.Replace("”", "\"");
            return cleanText.ToString();
        }

        /// <summary>
        /// Searches style runs in order inside [startIndex, endIndex) and returns the first match,
        /// or null. Ordinary runs are searched in cleaned text; variable runs match on the variable
        /// name.
        /// </summary>
        public ITextRange FindText(string text, int startIndex, int endIndex, bool wholeWords, bool matchCase)
        {
            var range = new Range(startIndex, endIndex);
            var compareMethod = matchCase ? System.StringComparison.CurrentCulture : System.StringComparison.CurrentCultureIgnoreCase;
            var contentText = CleanTextForFind(editor.Document.Content.Text);
            foreach (
                var textContent in
                    editor.Document.Content.Sub(range).EffectiveSpanStylesWithRanges(new SpanStyle()))
            {
                // Run ranges are relative to the sub-content and are shifted back to document
                // indexes.
                var sourceRange = textContent.Key.Offset(range.Begin);
                if (string.IsNullOrEmpty(textContent.Value.VariableName))
                {
                    // REGULAR PARAGRAPH
                    var lengthOfSourceRange = Math.Min(sourceRange.Length + text.Length, contentText.Length - sourceRange.Begin);
                    // The window is the run length plus the needle length, capped at the end of
                    // the text, so a match may begin in the run and extend past it. For example, a
                    // 10-long run at 10 with a 3-letter needle searches 13 characters from 10.
                    var findIndex = contentText.IndexOf(CleanTextForFind(text), sourceRange.Begin, lengthOfSourceRange,
                        compareMethod);
                    if (findIndex < 0) continue;

                    // Uses the length of the requested text, which equals the cleaned length
                    // because quote cleaning keeps length.
                    var findRange = new Range(findIndex, findIndex + text.Length);

                    return new TextRange(editor, layout, findRange);
                }
                else
                {
                    // VARIABLE PARAGRAPH
                    if (textContent.Value.VariableName.IndexOf(text.Trim('%'), compareMethod) < 0) continue;

                    // Percent signs around the search text are trimmed, and a match returns the
                    // whole variable run.
                    return new TextRange(editor, layout, sourceRange);
                }

            }
            return null;
        }

        /// <summary>
        /// Ordinary text in the selection is replaced directly. For a variable, the replacement is
        /// made inside "%name%" and written back as text. For example, "Name" with "am" replaced by
        /// "ic" becomes "%Nice%".
        /// </summary>
        public void ReplaceSelection(string findText, string replaceWith)
        {
            var spanStyle = this.Editor.Document.Content.SpanStyleAt(Document.Selection.Start);
            var variableName = spanStyle.VariableName;

            if (string.IsNullOrEmpty(variableName)) // NORMAL PARAGRAPH
            {
                Document.Selection.Text = replaceWith;
            }
            else   // VARIABLE
            {
                variableName = "%" + variableName + "%";
                // No match in the variable name leaves the document untouched.
                var startIndex = variableName.IndexOf(findText, StringComparison.CurrentCultureIgnoreCase);
                if (startIndex < 0) return;

                (spanStyle as IMutableBoxedStyle).ClearBoxedStyle();
                Document.Selection.Text = variableName.Substring(0, startIndex) + replaceWith +
                                          variableName.Substring(startIndex + findText.Length,
                                              variableName.Length - (startIndex + findText.Length));
            }
        }
        #endregion

        #region Auto Fit (Find width/ expand width)

        /// <summary>
        /// Lays the document out in a temporary layout, half of int.MaxValue on each side, and
        /// returns the occupied extent along the line direction rounded up; that is the height for
        /// rotated text.
        /// </summary>
        public int GetNaturalWidth(int height = 0)
        {
            using (var layout = Instances.TextRenderingEngine.CreateLayout(Editor.Document, Editor, FontCache, ColorFactory))
            {
                layout.Bounds = ToInternalLayoutBounds(
                    new Rectangle(Point.Empty, new Size(int.MaxValue / 2, int.MaxValue / 2)),
                    false);

                // Adjust width until the height fits the text
                var hypotheticalAutoFit = new AutoFitWidth(this.layout, 1, int.MaxValue / 2)
                {
                    TargetSize = new Size(int.MaxValue / 4, height)
                };

                this.layout.ValidateLayout += (sender, args) => hypotheticalAutoFit.Adjust();

                using (Graphics graphics = CreateGraphics())
                {
                    layout.UpdateLayout(graphics);
                }

                return (int)
                    Math.Ceiling(TextDirectionIsRotatedVertical ? layout.Occupied.Height : layout.Occupied.Width);
            }
        }

        /// <summary>
        /// Binary search for the narrowest width, between 1 and maxWidth, whose laid-out text fits
        /// targetHeight. For example, with maxWidth 400: 200 fits, 100 does not, 150 fits, and so
        /// on. It stops once the bounds are one apart; if nothing fits, maxWidth is kept.
        /// </summary>
        public void ExpandWidthToFitHeight(int targetHeight, int maxWidth)
        {
            var bounds = LayoutBounds;
            int minWidth = 1;
            int fittedWidth = maxWidth;

            using (Graphics graphics = CreateGraphics())
            {
                using (var layout = Instances.TextRenderingEngine.CreateLayout(Editor.Document, Editor, FontCache, ColorFactory))
                {
                    while (maxWidth - minWidth > 1)
                    {
                        int midWidth = (minWidth + maxWidth) / 2;

                        // Adjust width until the height fits the text
                        layout.Bounds = ToInternalLayoutBounds(
                            new Rectangle(Point.Empty, new Size(midWidth, targetHeight)),
                            false);

                        layout.UpdateLayout(graphics);

                        // Occupied height is rounded up before comparing, so fractional overflow
                        // counts as not fitting.
                        if ((int)Math.Ceiling(layout.Occupied.Height) <= targetHeight)
                        {
                            fittedWidth = midWidth;
                            maxWidth = midWidth;
                        }
                        else
                        {
                            minWidth = midWidth;
                        }
                    }

                    // Only the size changes; the location of the current bounds is kept.
                    bounds.Width = fittedWidth;
                    bounds.Height = targetHeight;
                    LayoutBounds = bounds;
                }
            }
        }

        private bool TextDirectionIsRotatedVertical
        {
            get { return TextDirection == TextDirection.Rotated270 || TextDirection == TextDirection.Rotated90; }
        }

        /// <summary>
        /// A width of 0 means no wrapping limit. The result is the occupied height rounded up, or
        /// the width for rotated text.
        /// </summary>
        public int GetNaturalHeight(int width)
        {
            using (var layout = Instances.TextRenderingEngine.CreateLayout(Editor.Document, Editor, FontCache, ColorFactory))
            {
                layout.Bounds = ToInternalLayoutBounds(
                   new Rectangle(Point.Empty, new Size(width == 0 ? int.MaxValue / 2 : width, int.MaxValue / 2)),
                   false);

                using (Graphics graphics = CreateGraphics())
                {
                    layout.UpdateLayout(graphics);
                }

                return TextDirectionIsRotatedVertical
                    ? (int)Math.Ceiling(layout.Occupied.Width)
                    : (int)Math.Ceiling(layout.Occupied.Height);
            }
        }

        #endregion

        /// <summary>
        /// This forces a re-layout before the paragraphs are calculated (in layout space).
        /// </summary>
        public IEnumerable<IParagraphBlock> ParagraphBlocks
        {
            // The layout is updated when the property is read, not when the sequence is
            // enumerated. Empty blocks are skipped, and each bounds value is the union of the
            // block's rounded line rectangles.
            get
            {
                UpdateLayout();
                return
                    editor.Document.Content.Blocks.WithRanges()
                    .Where(x => x.Key.Length > 0)
                    .Select(
                        x => new ParagraphBlock(x.Key, layout.GetBounds(x.Key).Select(Rectangle.Round).Aggregate(Rectangle.Union), x.Value.Text, Document.GetRange(x.Key.Begin, x.Key.End).State));
            }
        }

        /// <summary>
        /// The scale the layout currently applies, which autofit shrinking can change.
        /// </summary>
        public float LayoutScale
        {
            get { return layout.Scale; }
        }

        /// <summary>
        /// Font metrics are available only under the DirectWrite engine.
        /// </summary>
        public bool CanGetFontMetrics
        {
            get { return Instances.TextRenderingEngine.EngineType == RenderingEngineType.DirectWrite; }
        }

        /// <summary>
        /// In layout space, rounded to whole units.
        /// </summary>
        public Rectangle GetCaretRect()
        {
            return Rectangle.Round(layout.CaretLayout);
        }

        /// <summary>
        /// Merge adjacent ranges having the same familyname from source text
        /// </summary>
        public IEnumerable<(string, int, int)> GetFontFamilyRangesWithFallback()
        {
            // The layout is refreshed first so the fallback ranges match the current text.
            UpdateLayout();
            return TextDocument.MergeAdjacentFontRanges(layout.GetFontFallbackRanges());
        }

        /// <summary>
        /// Process key down while the TextPane has focus, this is useful for scenarios where we're using
        /// TextPane in conjunction with other input controls.
        /// </summary>
        public void ProcessKeyDown(KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        /// <summary>
        /// Explicit interface event forwarding to the control's own KeyDown event.
        /// </summary>
        event KeyEventHandler ITextControl.KeyDown
        {
            add { KeyDown += value; }
            remove { KeyDown -= value; }
        }

        /// <summary>
        /// Freeze and Unfreeze nest; each returns the new depth, and the pane repaints once the
        /// depth returns to zero.
        /// </summary>
        public int Freeze()
        {
            freezeDepth++;
            return freezeDepth;
        }

        public int Unfreeze()
        {
            freezeDepth--;
            if (freezeDepth == 0)
            {
                Invalidate();
            }
            return freezeDepth;
        }

        public event EventHandler SelectionChanged;

        /// <summary>
        /// Fires only when the selection range really changed. ClipboardChanged fires too, since
        /// CanCopy and CanCut depend on the selection.
        /// </summary>
        private void CheckNotifySelectionChanged()
        {
            var selectionRange = editor.SelectionRange();
            if (Equals(selectionRange, lastNotifiedSelectionRange))
            {
                return;
            }

            if (SelectionChanged != null)
            {
                SelectionChanged(this, EventArgs.Empty);
            }

            if (ClipboardChanged != null)
            {
                ClipboardChanged(this, EventArgs.Empty);
            }

            lastNotifiedSelectionRange = selectionRange;
        }

        public event EventHandler FormattingChanged;

        /// <summary>
        /// Also raises TextChanged, so content and caret style changes both reach TextChanged
        /// listeners.
        /// </summary>
        private void NotifyFormattingChanged()
        {
            if (FormattingChanged != null)
            {
                FormattingChanged(this, EventArgs.Empty);
            }

            OnTextChanged(EventArgs.Empty);
        }

        public event EventHandler PainterModeChanged;

        /// <summary>
        /// Reports the stored external bounds, not the internal layout size.
        /// </summary>
        private void NotifyLayoutSize()
        {
            if (ContentsResized != null)
            {
                ContentsResized(this, new ContentsResizedEventArgs(layoutBounds));
            }
        }

        public event ContentsResizedEventHandler ContentsResized;

        public void Copy()
        {
            editor.Copy();
        }

        public bool CanCopy
        {
            get { return editor.HasSelection(); }
        }

        /// <summary>
        /// Duplicate is not supported: CanDuplicate is false and Duplicate does nothing.
        /// </summary>
        public bool CanDuplicate { get { return false; } }

        public void Duplicate()
        {
        }

        /// <summary>
        /// Forwards the chosen formatting mode to the editor, which returns whether anything was
        /// pasted.
        /// </summary>
        public bool Paste(PasteFormatting pasteFormatting)
        {
            return editor.Paste(pasteFormatting, false);
        }

        public virtual bool CanPaste
        {
            get { return true; }
        }

        public void Cut()
        {
            editor.Cut();
        }

        public bool CanCut
        {
            get { return editor.HasSelection(); }
        }

        public event EventHandler ClipboardChanged;

        /// <summary>
        /// Target area passed to the renderer by ProvideText.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RectangleF ProvideTextBounds { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float Calibration { get { return 1; } }

        /// <summary>
        /// Text can be provided only when the bounds are at least one unit in each direction and
        /// the document state is not empty.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanProvideText
        {
            get
            {
                if (Math.Abs(LayoutBounds.Width) < 1 ||
                    Math.Abs(LayoutBounds.Height) < 1)
                {
                    return false;
                }

                return !string.IsNullOrEmpty(Document.State);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IEnumerable<(string, IEnumerable<Rectangle>)> Variables { get; private set; }

        // Provide text functions ---
        public void ProvideText(ITextRecords textRecords)
        {
            // The layout is updated against a device context that is released in finally even if
            // layout throws.
            using (var graphics = CreateGraphics())
            {
                var hDc = graphics.GetHdc();
                try
                {
                    layout.UpdateLayout(hDc);
                }
                finally
                {
                    graphics.ReleaseHdc(hDc);
                }
            }
            using (Matrix viewTransform = renderTransform.Clone())
            {
                using (Graphics graphics = CreateGraphics())
                {
                    viewTransform.Multiply(GetInternalTransform(), MatrixOrder.Prepend);
                    // The renderer writes text records inside ProvideTextBounds under the full
                    // paint transform; no stage scroll offset is applied.
                    renderer.Paint(graphics, textRecords, ProvideTextBounds, viewTransform, RenderPass.All);
                }
            }
        }

        /// <summary>
        /// Builds a standalone pane from plain values: the document state, bounds, alignment and no
        /// autofit are set first, then everything is selected and font, colour, style flags,
        /// direction and alignment are applied.
        /// </summary>
        public static TextPane CreateTextProvider(Rectangle bounds, string text, string familyName, float emSize, Color foreColor, FontStyle fontStyle, TextAlign contentAlignment, VerticalAlign verticalAlignment = VerticalAlign.Middle, bool rightToLeft = false)
        {
            var eln = new TextPane
            {
                Document = {State = text},
                LayoutBounds = bounds,
                VerticalAlignment = verticalAlignment,
                Autofit = TextAutofit.NoChange
            };

            eln.SelectAll();

            var selection = eln.Document.Selection;
            var selectionFont = selection.Font;
            
            selectionFont.ForeColor = foreColor;
            selectionFont.Name = familyName;
            selectionFont.Size = emSize;

            // Each FontStyle flag is tested separately, so any combination carries over.
            selectionFont.Bold = (fontStyle & FontStyle.Bold) > 0;
            selectionFont.Italic = (fontStyle & FontStyle.Italic) > 0;
            selectionFont.Underline = (fontStyle & FontStyle.Underline) > 0;
            selectionFont.StrikeThrough = (fontStyle & FontStyle.Strikeout) > 0;

            var selectionParagraph = selection.Paragraph;
            
            selectionParagraph.RightToLeft = rightToLeft;
            selectionParagraph.Alignment = contentAlignment;

            return eln;
        }
        /// <summary>
        /// Builds a pane from a stored document state; the base format is assigned before the state
        /// so the state loads against it.
        /// </summary>
        public static TextPane CreateTextProvider(ITextBaseFormat textBaseFormat, Rectangle bounds, string documentState, VerticalAlign verticalAlign = VerticalAlign.Middle, TextAutofit autoFit = TextAutofit.NoChange)
        {
            return new TextPane
            {
                TextBaseFormat = textBaseFormat,
                Document = { State = documentState },
                LayoutBounds = bounds,
                VerticalAlignment = verticalAlign,
                Autofit = autoFit
            };
        }

        /// <summary>
        /// Loads the state, or RTF, and records an analytics event when any merged range names a
        /// family. The input string is returned unchanged, and an exception during loading is
        /// swallowed.
        /// </summary>
        public string ProcessFontFallback(string documentState, FontFallbackAnalytics analytics = null)
        {
            try
            {
                // Handles both plain text and rich text
                LoadRtfOrState(documentState);

                var ranges = GetFontFamilyRangesWithFallback();
                
                if (ranges.Any(range => !string.IsNullOrEmpty(range.Item1)))
                {
                    analytics?.RecordFontFallbackNeeded();
                }

                return documentState;
            }
            catch
            {
                return documentState;
            }
            
        }
    }
}
