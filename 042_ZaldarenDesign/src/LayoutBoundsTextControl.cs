/*
 * Lays text out inside a given rectangle without a window. An Editor holds the document, and a
 * layout from the shared text rendering engine measures it against bounds taken from LayoutBounds.
 * When the engine type changes, the layout is rebuilt, and the font cache, color factory, document
 * wrapper and auto-fit helper are attached to the new one. Bounds exist in two frames: external
 * bounds as the caller sees them, and internal bounds at the origin, with width and height swapped
 * for rotated text and narrowed for a scrollbar while text overflows. Document edits invalidate
 * the auto-fit helper, layout validation lets it adjust, and each layout update writes a size back
 * through LayoutBounds.
 */
using TextDirection = Zaldaren.Enums.TextDirection;
using VerticalAlign = Zaldaren.Enums.VerticalAlign;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Text;
using Zaldaren.Text.Forms;
using Zaldaren.Timeline;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Newtonsoft.Json.Linq;
using Font = System.Drawing.Font;

namespace Zaldaren.Design
{
    public class LayoutBoundsTextControl : ITextControl, IUndoRedo, IUndoManagerActivity, IDisposable
    {
        /// <summary>
        /// Lower and upper scale limits handed to AutoFitScale for the two shrink policies.
        /// </summary>
        private const float AutoFitScaleMin = 0.01f;
        private const float AutoFitScaleMax = 1.0f;
        /// <summary>
        /// The step is the eighth root of 2, about 1.0905, so eight steps of it multiply to exactly
        /// 2.
        /// </summary>
        private static readonly float AutoFitScaleStep = (float)Math.Pow(2.0f, 1.0f / 8.0f);
        /// <summary>
        /// Width plus padding, 14 in all, is taken off the internal layout width while the stage
        /// scrollbar shows, and ToExternalLayoutBounds adds it back.
        /// </summary>
        private const int StageScrollbarWidth = 7;
        private const int StageScrollbarPadding = 7;

        /// <summary>
        /// Bounds in the caller's frame, including location; every assignment to layout.Bounds goes
        /// through ToInternalLayoutBounds instead of using this value directly.
        /// </summary>
        private Rectangle layoutBounds;
        private IFontCache fontCache;
        private IColorFactory colorFactory;
        private TextPaneThemeStyle textPaneThemeStyle;
        private readonly IEditor editor;
        private Zaldaren.Text.ILayout layout;
        private IAutoFit autoFit;
        /// <summary>
        /// Cleared when the base format is replaced and set at the end of each layout update; until
        /// it is set, StageScrollableHeight reports 0, so no scrollbar width is reserved.
        /// </summary>
        private bool layoutInitialized;

        /// <summary>
        /// The shared engine from the Forms instances, which the constructor checks for null before
        /// using it.
        /// </summary>
        private static IEditableTextRenderingEngine TextRenderingEngine => Zaldaren.Text.Forms.Instances.TextRenderingEngine;

        public LayoutBoundsTextControl(ITextBaseFormat textBaseFormat)
        {
            // With no engine, the editor, layout and style objects stay null; Dispose handles that
            // state through null-conditional calls.
            if (TextRenderingEngine == null) return;

            textPaneThemeStyle = new TextPaneThemeStyle(textBaseFormat, Zaldaren.Enums.FlowDirection.LeftToRight);
            editor = new Editor(
                TextRenderingEngine.CreateScriptAnalyzer(null),
                SystemClipboard.Instance,
                textPaneThemeStyle,
                GetVariableReplacement)
            {
                AutoReplaceSmartQuotes = true,
                AutoReplaceEmDash = true,
                AutoReplaceEllipsis = true
            };
            // Calling the handler directly builds the first layout, Document and auto-fit helper;
            // this must come before the TextBaseFormat assignments below, because that setter
            // dereferences both layout and Document.
            TextRenderingEngine.EngineTypeChanged += OnRenderingEngineChanged;
            OnRenderingEngineChanged(this, EventArgs.Empty);

            // The default format and its font cache are installed before the document's Changed
            // handler is attached, and only then is the caller's format applied.
            TextBaseFormat = null;
            editor.Document.Changed += OnContentChanged;
            TextBaseFormat = textBaseFormat;
        }

        /// <summary>
        /// When there is no host, or the host returns null, a fixed fallback replacement is
        /// returned, so the editor always receives a non-null value.
        /// </summary>
        private VariableReplacement GetVariableReplacement(string variableName)
        {
            return Host?.GetVariableReplacement(variableName) ?? new VariableReplacement(null, false, true);
        }

        public ITextBaseFormat TextBaseFormat
        {
            get => baseFormat;
            // A null value becomes DefaultTextBaseFormat.Instance. The setter disposes and
            // rebuilds the font cache from the new format, wraps the theme style at the document's
            // current scale, and pushes the font cache and color factory to both editor and
            // layout. Resetting layoutInitialized hides the scrollbar until the next layout
            // update.
            set
            {
                baseFormat = value ?? DefaultTextBaseFormat.Instance;
                fontCache?.Dispose();
                editor.FontCache = fontCache = new TextPaneFontCache(Zaldaren.Text.Forms.Instances.TextRenderingEngine.FontFactory, baseFormat);
                editor.ThemeStyle = new ScaledDynamicBlockStyle(textPaneThemeStyle, Document.Scale);
                editor.ColorFactory = colorFactory = new TextPaneColorFactory(baseFormat, 1f);
                layout.FontCache = fontCache;
                layout.ColorFactory = colorFactory;
                layoutInitialized = false;
            }
        }

        public ITextHost Host { get; set; }
        
        /// <summary>
        /// Runs on every engine type change and once from the constructor, rebuilding everything
        /// that is bound to the layout.
        /// </summary>
        private void OnRenderingEngineChanged(object sender, EventArgs e)
        {
            var autoFit = Autofit;
            // Forcing the policy to None makes the later Autofit assignment differ from the stored
            // value, so its setter runs and builds a helper for the new layout; if the saved
            // policy was None, that setter returns at once.
            autoFitPolicy = TextAutofit.None;
        
            // The old layout is unhooked and disposed before its replacement exists, so its events
            // no longer reach this control.
            if (layout != null)
            {
                layout.ValidateLayout -= OnValidateLayout;
                layout.LayoutUpdated -= OnLayoutUpdated;
                layout.Dispose();
            }

            // The layout reads the editor's document through a DocumentWrapper; on the first call
            // fontCache and colorFactory are still null, and the TextBaseFormat reassignment below
            // fills them in.
            layout = TextRenderingEngine.CreateLayout(new DocumentWrapper(editor.Document), editor, fontCache, colorFactory);
            layout.ValidateLayout += OnValidateLayout;
            layout.LayoutUpdated += OnLayoutUpdated;
            Zaldaren.Text.Forms.Instances.TextRenderingEngine.CreateRenderer(layout);
            // Document has to be set before the next line, because the TextBaseFormat setter reads
            // Document.Scale.
            Document = new TextDocument(editor, layout);
            // Reassigning the current format rebuilds the font cache and color factory and
            // attaches them to the new layout; on the first call the getter yields null, so the
            // default format is used.
            TextBaseFormat = TextBaseFormat;
            // The editor's first script analyzer was created with a null layout; here it is
            // replaced by one bound to the current layout.
            editor.UpdateScriptAnalyzer(Zaldaren.Text.Forms.Instances.TextRenderingEngine.CreateScriptAnalyzer(layout));
            Autofit = autoFit;
        }

        public VerticalAlign VerticalAlignment { get; set; }
        private TextAutofit autoFitPolicy = TextAutofit.ShrinkText;
        public TextAutofit Autofit
        {
            get => autoFitPolicy;
            set
            {
                // Equal values return early, which is why OnRenderingEngineChanged resets the
                // field before restoring it; without a layout, only the policy is stored.
                if (autoFitPolicy == value) return;
                autoFitPolicy = value;
                if (layout == null) return;

                // Only ResizeShape lets the layout resize; it gets no auto-fit helper, and
                // OnLayoutUpdated grows LayoutBounds to the occupied size instead.
                layout.Resize = autoFitPolicy == TextAutofit.ResizeShape;

                switch (autoFitPolicy)
                {
                    case TextAutofit.ShrinkText:
                    case TextAutofit.ShrinkTextAndParagraphMetrics:
                        // ShrinkTextAndParagraphMetrics scales block metrics as well as spans,
                        // while ShrinkText scales spans only.
                        var style = autoFitPolicy == TextAutofit.ShrinkTextAndParagraphMetrics
                            ? ScaleStyle.Span | ScaleStyle.Block
                            : ScaleStyle.Span;
                        autoFit = new AutoFitScale(layout, AutoFitScaleStep, AutoFitScaleMin, AutoFitScaleMax, style);
                        break;
                    case TextAutofit.ResizeWidth:
                        // Width limits 1 and int.MaxValue / 2, which is 1073741823.
                        autoFit = new AutoFitWidth(layout, 1, int.MaxValue / 2);
                        break;
                    case TextAutofit.None:
                    default:
                        autoFit = null;
                        break;
                }
                // The layout gets bounds without the scrollbar allowance, and the helper targets
                // the external size; the content is then invalidated so it is laid out again.
                layout.Bounds = ToInternalLayoutBounds(layoutBounds);
                autoFit?.TargetSize = layoutBounds.Size;
                layout.InvalidateContent();
            }
        }

        public bool ScrollOnOverflow { get; set; }

        public bool HasScrollBars => ShowStageScrollbar;

        public Rectangle LayoutBounds
        {
            get => layoutBounds;
            set
            {
                // Unchanged bounds are still re-sent with the scrollbar allowance, so a scrollbar
                // that appeared since the last layout narrows the layout width; OnLayoutUpdated
                // lands here when it writes back the same size.
                if (layoutBounds == value)
                {
                    layout.Bounds = ToInternalLayoutBounds(value, true);
                    return;
                }
                // New bounds update the auto-fit target and reach the layout without the scrollbar
                // allowance.
                layoutBounds = value;
                autoFit?.TargetSize = layoutBounds.Size;
                layout.Bounds = ToInternalLayoutBounds(value);
            }
        }

        public Rectangle MinimumLayoutBounds { get; set; }

        public Matrix LayoutTransform
        {
            get => renderTransform;
            // Stores clones of the value and of its inverse and disposes the previous pair, so the
            // caller keeps the matrix it passed; the getter hands out the stored instance itself.
            set
            {
                renderTransform?.Dispose();
                renderTransform = value.Clone();
                renderTransformInverse?.Dispose();
                renderTransformInverse = value.Clone();
                renderTransformInverse.Invert();
            }
        }

        private Matrix renderTransform = new Matrix();
        private Matrix renderTransformInverse = new Matrix();

        public RectangleF Occupied => layout.Occupied;

        public int LineCount => layout.LineCount;

        private ITextBaseFormat baseFormat;
        private TextDirection textDirection;

        /// <summary>
        /// Any document edit marks the auto-fit helper as stale.
        /// </summary>
        private void OnContentChanged(object sender, DocumentChangedEventArgs documentChangedEventArgs)
        {
            autoFit?.Invalidate();
        }

        /// <summary>
        /// The auto-fit helper adjusts whenever the layout validates itself.
        /// </summary>
        private void OnValidateLayout(object sender, EventArgs e)
        {
            autoFit?.Adjust();
        }

        private void OnLayoutUpdated(object sender, EventArgs e)
        {
            // A value of -1 means keep the current internal width or height.
            var width = -1;
            var height = -1;
            // Under ResizeShape, unwrapped text takes its full occupied size, while wrapped text
            // keeps its width and takes only the occupied height, both rounded up.
            if (Autofit == TextAutofit.ResizeShape)
            {
                if (!layout.Wrap)
                {
                    width = (int)Math.Ceiling(layout.Occupied.Width);
                    height = (int)Math.Ceiling(layout.Occupied.Height);
                }
                else
                {
                    height = (int)Math.Ceiling(layout.Occupied.Height);
                }
            }

            // Non-empty minimum bounds raise only the dimensions already being resized, so -1
            // stays -1. Example: wrapped text 57.3 high gives 58, and a minimum height of 80 lifts
            // it to 80, while the width keeps its current value.
            var internalMinimumBounds = ToInternalLayoutBounds(MinimumLayoutBounds, true);
            if (!internalMinimumBounds.IsEmpty)
            {
                height = 0 <= height ? Math.Max(height, internalMinimumBounds.Height) : -1;
                width = 0 <= width ? Math.Max(width, internalMinimumBounds.Width) : -1;
            }

            // The size is turned back into external bounds and assigned through LayoutBounds,
            // which re-sends bounds to the layout; marking the layout initialized lets
            // StageScrollableHeight report overflow from then on.
            var internalBounds = ToInternalLayoutBounds(LayoutBounds, true);
            LayoutBounds = ToExternalLayoutBounds(new Rectangle(Point.Empty, new Size(0 <= width ? width : internalBounds.Width, 0 <= height ? height : internalBounds.Height)));
            layoutInitialized = true;
        }

        /// <summary>
        /// The amount by which laid-out text overflows the layout bounds, clamped at 0; it stays 0
        /// for empty text and before the first layout update.
        /// </summary>
        private float StageScrollableHeight
        {
            get
            {
                if (!string.IsNullOrEmpty(Document.Text) && layoutInitialized)
                {
                    return Math.Max(0.0f, layout.Occupied.Height - layout.Bounds.Height);
                }
                return 0.0f;
            }
        }

        private bool ShowStageScrollbar => ScrollOnOverflow && StageScrollableHeight > 0;

        public void Undo() => throw new NotImplementedException();

        public bool CanUndo
        {
            get { throw new NotImplementedException(); }
        }

        public string UndoActionName
        {
            get { throw new NotImplementedException(); }
        }

        public void Redo() => throw new NotImplementedException();

        public bool CanRedo
        {
            get { throw new NotImplementedException(); }
        }

        public string RedoActionName
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Replaced together with the layout each time OnRenderingEngineChanged runs.
        /// </summary>
        public ITextDocument Document { get; private set; }

        /// <summary>
        /// A saved state is loaded as the document's state and other text as plain text; RTF goes
        /// through Rtf. The style factories are not needed to lay text out.
        /// </summary>
        public void LoadRtfOrState(string? stateOrRtf, ITextStyleFactory? textStyleFactory = null, IThemeTextStyleFactory themeTextStyleFactory = null)
        {
            if (DocumentStateHelper.IsRtf(stateOrRtf))
            {
                Rtf = stateOrRtf;
                return;
            }
            // Telling state from plain text relies on Document.State throwing ArgumentException; a
            // null input reaches the state setter first, and it becomes empty text only if that
            // setter throws.
            try
            {
                Document.State = stateOrRtf;
            }
            catch (ArgumentException)
            {
                Document.Text = stateOrRtf ?? string.Empty;
            }
        }

        /// <summary>
        /// Loads the state, which makes the layout pick fallback fonts, and returns it unchanged.
        /// </summary>
        public string ProcessFontFallback(string documentState, Zaldaren.Translation.FontFallbackAnalytics? analytics = null)
        {
            LoadRtfOrState(documentState);
            return documentState;
        }

        public string Rtf
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public string ToFormattedText(int width, TextConvertType textConvertType)
        {
            throw new NotImplementedException();
        }

        public JObject ToFormattedJObject()
        {
            throw new NotImplementedException();
        }

        public FontMetrics GetFontMetrics(string fontFamily, FontStyle fontStyle, double fontSize)
        {
            throw new NotImplementedException();
        }

        public string FamilyNameFromPlaceholder(string fontFamily)
        {
            throw new NotImplementedException();
        }

        public System.Windows.Forms.Control Control
        {
            get { throw new NotImplementedException(); }
        }

        public bool IsIme => false;

        public bool IsInitialized => true;

        public bool Wrap
        {
            get => layout.Wrap;
            set => layout.Wrap = value;
        }

        public TextDirection TextDirection
        {
            get => textDirection;
            // A rotation change can swap width and height, so the internal bounds are recomputed
            // from the unchanged external ones, with the scrollbar allowance.
            set
            {
                if (textDirection == value) return;
                textDirection = value;
                layout.Bounds = ToInternalLayoutBounds(LayoutBounds, true);
            }
        }

        public Rectangle BoundsToClient(Rectangle bounds)
        {
            throw new NotImplementedException();
        }

        public void ProcessKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            throw new NotImplementedException();
        }

        public void ProcessKeyPress(System.Windows.Forms.KeyPressEventArgs e)
        {
            throw new NotImplementedException();
        }

        public int Freeze()
        {
            throw new NotImplementedException();
        }

        public int Unfreeze()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Moves the location to the origin, swaps width and height for rotated text, and, when
        /// checkScrollbar is set and text overflows with ScrollOnOverflow on, takes 14 off the
        /// width. Example: 200 by 100 rotated clockwise becomes 100 by 200, or 86 by 200 with a
        /// scrollbar.
        /// </summary>
        private Rectangle ToInternalLayoutBounds(Rectangle bounds, bool checkScrollbar = false)
        {
            bounds.Location = Point.Empty;
            if (TextDirectionIsRotatedVertical) (bounds.Width, bounds.Height) = (bounds.Height, bounds.Width);
            if (checkScrollbar && StageScrollableHeight > 0.0f && ScrollOnOverflow)
            {
                bounds.Width -= StageScrollbarWidth + StageScrollbarPadding;
            }
            return bounds;
        }

        /// <summary>
        /// Reverses ToInternalLayoutBounds against the current LayoutBounds: it keeps that
        /// location, adds the 14 back while the scrollbar shows, and swaps the size for rotated
        /// text.
        /// </summary>
        private Rectangle ToExternalLayoutBounds(Rectangle bounds)
        {
            bounds.Location = LayoutBounds.Location;
            if (StageScrollableHeight > 0 && ScrollOnOverflow)
            {
                bounds.Width += StageScrollbarWidth + StageScrollbarPadding;
            }

            if (TextDirectionIsRotatedVertical)
            {
                (bounds.Width, bounds.Height) = (bounds.Height, bounds.Width);
                // Counter-clockwise text keeps its bottom edge fixed and clockwise text its right
                // edge. Example: LayoutBounds at (10, 20), 100 by 200, clockwise, with internal
                // size 200 by 60, becomes 60 by 200 moved right by 40, so the right edge stays at
                // 110.
                if (TextDirection == TextDirection.RotateCounterClock)
                {
                    bounds.Offset(0, LayoutBounds.Height - bounds.Height);
                }

                if (TextDirection == TextDirection.RotateClock)
                {
                    bounds.Offset(LayoutBounds.Width - bounds.Width, 0);
                }
            }

            return bounds;
        }

        public TextPainterMode PainterMode
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public bool SpellCheckEnabled
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public void SelectAll()
        {
            throw new NotImplementedException();
        }

        public void Select(int selectionStart, int selectionLength)
        {
            throw new NotImplementedException();
        }

        public int GetCharIndexFromPosition(Point pt)
        {
            throw new NotImplementedException();
        }

        public void ClearUndo()
        {
            throw new NotImplementedException();
        }

        public void Draw(nint hDc, bool renderShadows = false, GraphicsPath graphicsPath = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A Graphics for the desktop window handle, used as a measuring context; each caller
        /// disposes it.
        /// </summary>
        private Graphics CreateGraphics()
        {
            return Graphics.FromHwnd(System.IntPtr.Zero);
        }

        /// <summary>
        /// Runs a layout pass on the main layout with a temporary desktop Graphics.
        /// </summary>
        public void UpdateLayout()
        {
            using (var graphics = CreateGraphics())
            {
                layout.UpdateLayout(graphics);
            }
        }

        public void BeginTransaction()
        {
            throw new NotImplementedException();
        }

        public void EndTransaction()
        {
            throw new NotImplementedException();
        }

        public void PauseUndoRedoHistory()
        {
            throw new NotImplementedException();
        }

        public void RestartUndoRedoHistory()
        {
            throw new NotImplementedException();
        }

        void ITextControl.SpellCheck()
        {
            throw new NotImplementedException();
        }

        public ITextRange FindText(string text, int startIndex, int endIndex, bool wholeWords, bool matchCase)
        {
            throw new NotImplementedException();
        }

        public void ReplaceSelection(string findText, string replaceWith)
        {
            throw new NotImplementedException();
        }

        public int GetNaturalWidth(int height = 0)
        {
            throw new NotImplementedException();
        }

        public int GetNaturalHeight(int width)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Binary search for the narrowest width at which wrapped text fits targetHeight. It runs
        /// on a temporary layout over the editor's document, so the main layout and its bounds stay
        /// untouched until the final assignment.
        /// </summary>
        public void ExpandWidthToFitHeight(int targetHeight, int maxWidth)
        {
            var expanded = LayoutBounds;
            var min = 1;
            var filled = maxWidth;
            using (var graphics = CreateGraphics())
            using (var expanding = TextRenderingEngine.CreateLayout(editor.Document, editor, fontCache, colorFactory))
            {
                expanding.Wrap = true;
                // min is a width known to be too narrow, or the lower limit, and maxWidth one that
                // fits, or the upper limit; filled starts at maxWidth, so if nothing fits,
                // maxWidth is kept. Example: limits 1 and 400 with target 100 try 200 (fits), then
                // 100 (too tall), then 150, until the two are adjacent.
                while (maxWidth - min > 1)
                {
                    var mid = (min + maxWidth) / 2;
                    expanding.Bounds = ToInternalLayoutBounds(new Rectangle(Point.Empty, new Size(mid, targetHeight)));
                    expanding.UpdateLayout(graphics);
                    // The occupied height is rounded up before it is compared.
                    if ((int)Math.Ceiling(expanding.Occupied.Height) <= targetHeight)
                    {
                        filled = mid;
                        maxWidth = mid;
                    }
                    else
                    {
                        min = mid;
                    }
                }

                // Only the size changes; the location comes from the current LayoutBounds, and the
                // assignment runs through its setter.
                expanded.Width = filled;
                expanded.Height = targetHeight;
                LayoutBounds = expanded;
            }
        }

        private bool TextDirectionIsRotatedVertical => TextDirection == TextDirection.RotateCounterClock ||
                                                       TextDirection == TextDirection.RotateClock;

        public IEnumerable<IParagraphBlock> ParagraphBlocks
        {
            get { throw new NotImplementedException(); }
        }
        
        public float LayoutScale => layout.Scale;

        /// <summary>
        /// Font metrics are reported as available only under the Uniscribe engine.
        /// </summary>
        public bool CanGetFontMetrics => TextRenderingEngine.EngineType == RenderingEngineType.Uniscribe;

        public Rectangle GetCaretRect()
        {
            throw new NotImplementedException();
        }

        public event System.Windows.Forms.ContentsResizedEventHandler ContentsResized
        {
            add { throw new NotImplementedException(); }
            remove { throw new NotImplementedException(); }
        }

        public event System.EventHandler SelectionChanged
        {
            add { throw new NotImplementedException(); }
            remove { throw new NotImplementedException(); }
        }

        public event System.EventHandler FormattingChanged
        {
            add { throw new NotImplementedException(); }
            remove { throw new NotImplementedException(); }
        }

        public event System.EventHandler PainterModeChanged
        {
            add { throw new NotImplementedException(); }
            remove { throw new NotImplementedException(); }
        }

        public event System.Windows.Forms.KeyEventHandler KeyDown
        {
            add { throw new NotImplementedException(); }
            remove { throw new NotImplementedException(); }
        }

        public event System.EventHandler UndoRedoChanged
        {
            add { throw new NotImplementedException(); }
            remove { throw new NotImplementedException(); }
        }


        public void Dispose()
        {
            // Handlers are detached before anything is disposed; the null-conditional calls cover
            // a constructor that returned early without an engine.
            editor?.Document.Changed -= OnContentChanged;
            layout?.ValidateLayout -= OnValidateLayout;
            layout?.LayoutUpdated -= OnLayoutUpdated;
            TextRenderingEngine?.EngineTypeChanged -= OnRenderingEngineChanged;

            editor?.Dispose();
            layout?.Dispose();
            fontCache?.Dispose();
            textPaneThemeStyle?.Dispose();
            renderTransform?.Dispose();
            renderTransformInverse?.Dispose();
        }
    }
}
