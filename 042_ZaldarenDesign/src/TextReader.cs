/*
 * Hosts an Editor and a layout from the shared text rendering engine to load, lay out and measure
 * formatted text without an on-screen control. The constructor builds the editor, then builds the
 * layout and TextDocument through OnRenderingEngineChanged, which runs again on every engine type
 * change and swaps in a fresh layout while keeping the autofit policy. Autofit strategies run on
 * the layout's ValidateLayout event and are invalidated on document edits, and OnLayoutUpdated
 * writes measured sizes back into LayoutBounds. ToInternalLayoutBounds and ToExternalLayoutBounds
 * convert between caller bounds and layout bounds, swapping width and height for vertical text and
 * reserving 14 units for a scrollbar on overflow.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Text;
using Zaldaren.Text.Forms;
using Zaldaren.Text.RichText;
using Zaldaren.Translation;
using Forms = Zaldaren.Text.Forms;
using Range = Zaldaren.Text.Range;
using RtfConverter = Zaldaren.Text.RichText.RtfConverter;

namespace Zaldaren.Design
{
    /// <summary>
    /// A text reader control capable of displaying fixed preset formatted text.
    /// </summary>
    public sealed class TextReader : ITextReader
    {
        /// <summary>
        /// Bounds as callers see them; layout.Bounds holds the internal form, with location zeroed,
        /// width and height swapped for vertical text and scrollbar width removed.
        /// </summary>
        private Rectangle layoutBounds;
        private IFontCache fontCache;
        private IColorFactory colorFactory;
        private readonly TextPaneThemeStyle textPaneThemeStyle;
        private Zaldaren.Text.ILayout layout;
        /// <summary>
        /// Strategy built by the Autofit setter for the current policy and layout; null for
        /// policies without one.
        /// </summary>
        private IAutoFit autoFit;
        /// <summary>
        /// Set by OnLayoutUpdated and cleared by every TextBaseFormat change; while false,
        /// StageScrollableHeight reports no overflow.
        /// </summary>
        private bool layoutInitialized;
        private ITextBaseFormat textBaseFormat;
        private TextDirection textDirection;

        private static IEditableTextRenderingEngine TextRenderingEngine => Forms.Instances.TextRenderingEngine;

        public IEditor Editor { get; }

        public TextReader(ITextBaseFormat textBaseFormat, string stateOrRtf) : this(textBaseFormat, (ITextStyleFactory)null)
        {
            LoadRtfOrState(stateOrRtf);
        }

        private TextAutofit autoFitPolicy = TextAutofit.None;

        /// <summary>
        /// Without a rendering engine the constructor returns at once, leaving Editor, layout,
        /// Document and Host null. Otherwise order matters: OnRenderingEngineChanged must create
        /// layout and Document before the TextBaseFormat setter, which writes to both.
        /// </summary>
        public TextReader(ITextBaseFormat textBaseFormat = null, ITextStyleFactory textStyleFactory = null)
        {
            if (TextRenderingEngine == null)
            {
                return;
            }

            textBaseFormat ??= new DefaultTextBaseFormat();

            textPaneThemeStyle = new TextPaneThemeStyle(textBaseFormat, FlowDirection.LeftToRight);

            Editor = new Editor(TextRenderingEngine.CreateScriptAnalyzer(null), SystemClipboard.Instance, textPaneThemeStyle, GetVariableReplacement)
            {
                TextStyleFactory = textStyleFactory,
                AutoReplaceSmartQuotes = true,
                AutoReplaceEmDash = true,
                AutoReplaceEllipsis = true,
            };

            TextRenderingEngine.EngineTypeChanged += OnRenderingEngineChanged;
            // Called directly so the first layout and Document exist; the TextBaseFormat setter
            // inside it still sees a null format and uses the default instance.
            OnRenderingEngineChanged(this, EventArgs.Empty);

            // Initial font cache
            TextBaseFormat = null;
            Editor.Document.Changed += OnContentChanged;
            // The format passed in is applied last, rebuilding the font cache and color factory
            // for it.
            TextBaseFormat = textBaseFormat;

            Host = new TextHost();
        }

        public void LoadRtfOrState(string stateOrRtf, ITextStyleFactory textStyleFactory = null, IThemeTextStyleFactory themeTextStyleFactory = null)
        {
            // RTF goes through the Rtf setter, whose ArgumentException on unreadable RTF is not
            // caught here; only the state path falls back to plain text.
            if (DocumentStateHelper.IsRtf(stateOrRtf))
            {
                Rtf = stateOrRtf;
                return;
            }

            try
            {
                // Factories change only when given, so a later call without them keeps the
                // previous ones.
                Document.TextStyleFactory = textStyleFactory ?? Document.TextStyleFactory;
                Document.ThemeTextStyleFactory = themeTextStyleFactory ?? Document.ThemeTextStyleFactory;
                Document.State = stateOrRtf;
            }
            catch (ArgumentException)
            {
                Document.Text = stateOrRtf;
            }
        }

        private VariableReplacement GetVariableReplacement(string variableName)
        {
            // Until Host is set, or when it returns null, variables get a default replacement.
            return Host?.GetVariableReplacement(variableName) ?? new VariableReplacement(null, false, true);
        }

        public ITextBaseFormat TextBaseFormat
        {
            get => textBaseFormat;
            set
            {
                // Null selects the default format, so after any assignment the field is non-null.
                textBaseFormat = value ?? Forms.DefaultTextBaseFormat.Instance;

                // Dispose existing font cache, as the title/body fonts may have been switched around.
                fontCache?.Dispose();

                // Each set creates a new font cache and color factory and hands them to both
                // Editor and layout; clearing layoutInitialized then hides scroll overflow until
                // the next layout pass.
                Editor.FontCache = fontCache = new TextPaneFontCache(Forms.Instances.TextRenderingEngine.FontFactory, textBaseFormat);
                Editor.ThemeStyle = new ScaledDynamicBlockStyle(textPaneThemeStyle, Document.Scale);
                Editor.ColorFactory = colorFactory = new TextPaneColorFactory(textBaseFormat);

                layout.FontCache = fontCache;
                layout.ColorFactory = colorFactory;
                layoutInitialized = false;
            }
        }

        public ITextHost Host { get; set; }

        private void OnRenderingEngineChanged(object sender, EventArgs e)
        {
            // Cache autofit policy and reset scaling mode until this update completes.
            var autoFit = Autofit;
            // Zeroing the policy makes the closing Autofit assignment differ from the stored
            // value, so the setter rebuilds the strategy on the new layout, unless the cached
            // policy is itself the default.
            autoFitPolicy = default;

            if (layout != null)
            {
                // Handlers come off the old layout before it is disposed, so it no longer calls
                // into this reader.
                layout.ValidateLayout -= OnValidateLayout;
                layout.LayoutUpdated -= OnLayoutUpdated;
                layout.Dispose();
            }

            layout = TextRenderingEngine.CreateLayout(new DocumentWrapper(Editor.Document), Editor, fontCache, colorFactory);
            layout.ValidateLayout += OnValidateLayout;
            layout.LayoutUpdated += OnLayoutUpdated;
            Forms.Instances.TextRenderingEngine.CreateRenderer(layout);

            // Every engine change creates a new TextDocument bound to the new layout.
            Document = new TextDocument(Editor, layout);
            
            // Re-running the setter pushes the font cache and color factory into the new layout.
            TextBaseFormat = TextBaseFormat;

            Editor.UpdateScriptAnalyzer(Forms.Instances.TextRenderingEngine.CreateScriptAnalyzer(layout));
            Autofit = autoFit;
        }

        public VerticalAlign VerticalAlignment { get; set; }

        /// <summary>
        /// Gets or sets the autofit policy for the control.
        /// </summary>
        public TextAutofit Autofit
        {
            get => autoFitPolicy;
            set
            {
                // Equal values return early, which is why OnRenderingEngineChanged clears the
                // policy first.
                if (autoFitPolicy == value)
                {
                    return;
                }

                autoFitPolicy = value;

                if (layout == null)
                {
                    return;
                }

                // Only ResizeShape lets the layout resize itself; OnLayoutUpdated then reads its
                // occupied size back.
                layout.Resize = autoFitPolicy == TextAutofit.ResizeShape;

                // None and ShrinkText both scale within 0.01 to 1, span-only for None and both
                // styles for ShrinkText. ResizeWidth works on widths from 1 up to int.MaxValue /
                // 2. ResizeShape and any other value get no strategy.
                autoFit = autoFitPolicy switch
                {
                    TextAutofit.None or TextAutofit.ShrinkText
                        => new AutoFitScale(layout, TextAutoFitConstants.AutoFitScaleStep,
                            0.01f, 1f,
                            autoFitPolicy == TextAutofit.None ? ScaleStyle.Span : ScaleStyle.Both),
                    TextAutofit.ResizeWidth => new AutoFitWidth(layout, 1, int.MaxValue / 2),
                    _ => null,
                };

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
                // Reassigning the same rectangle still re-applies the internal bounds, this time
                // subtracting the scrollbar width when content overflows; a new rectangle is
                // applied without that check.
                if (layoutBounds == value)
                {
                    layout.Bounds = ToInternalLayoutBounds(value, true);
                    return;
                }

                layoutBounds = value;
                autoFit?.TargetSize = layoutBounds.Size;
                layout.Bounds = ToInternalLayoutBounds(value);
            }
        }

        public Rectangle MinimumLayoutBounds { get; set; }

        /// <summary>
        /// The area occupied by the text.
        /// </summary>
        public RectangleF Occupied => layout.Occupied;

        public int LineCount => layout.LineCount;

        private void OnContentChanged(object sender, DocumentChangedEventArgs documentChangedEventArgs)
        {
            // Content edits call Invalidate on the strategy; Adjust follows on the layout's next
            // ValidateLayout.
            autoFit?.Invalidate();
        }

        private void OnValidateLayout(object sender, EventArgs e)
        {
            autoFit?.Adjust();
        }

        private void OnLayoutUpdated(object sender, EventArgs e)
        {
            // -1 means keep the current dimension. Example: ResizeShape without wrap and an
            // occupied size of 120.3 by 40.2 give 121 by 41, and a minimum of 100 by 50 raises
            // that to 121 by 50. With wrap only the height follows the text; other policies leave
            // both at -1, so the size stays.
            var autoWidth = -1;
            var autoHeight = -1;

            if (Autofit == TextAutofit.ResizeShape)
            {
                if (!layout.Wrap)
                {
                    autoWidth = (int)Math.Ceiling(layout.Occupied.Width);
                    autoHeight = (int)Math.Ceiling(layout.Occupied.Height);
                }
                else
                {
                    autoHeight = (int)Math.Ceiling(layout.Occupied.Height);
                }
            }

            var internalMinBounds = ToInternalLayoutBounds(MinimumLayoutBounds, true);

            if (!internalMinBounds.IsEmpty)
            {
                autoHeight = autoHeight >= 0 ? Math.Max(autoHeight, internalMinBounds.Height) : -1;
                autoWidth = autoWidth >= 0 ? Math.Max(autoWidth, internalMinBounds.Width) : -1;
            }

            var externalBounds = ToInternalLayoutBounds(LayoutBounds, true);
            // Assigning LayoutBounds runs its setter, which updates the autofit target size and
            // the layout bounds again.
            LayoutBounds = ToExternalLayoutBounds(new Rectangle(Point.Empty,
                new Size(autoWidth >= 0 ? autoWidth : externalBounds.Width, autoHeight >= 0 ? autoHeight : externalBounds.Height)));

            layoutInitialized = true;
        }

        /// <summary>
        /// Positive only when there is text, a layout pass has completed since the last format
        /// change, and the occupied height exceeds the internal bounds height.
        /// </summary>
        private float StageScrollableHeight
        {
            get
            {
                if (!string.IsNullOrEmpty(Document.Text) && layoutInitialized)
                {
                    return Math.Max(0, layout.Occupied.Height - layout.Bounds.Height);
                }

                return 0;
            }
        }

        private bool ShowStageScrollbar => ScrollOnOverflow && StageScrollableHeight > 0;

        public ITextDocument Document { get; private set; }

        /// <summary>
        /// Gets or sets the content as RTF.
        /// </summary>
        public string Rtf
        {
            get => RtfConverter.ContentToRtf(Editor.Document.Content, Editor.Document.ThemeStyle, Editor.FontCache, Editor.ColorFactory);

            set
            {
                // With the default format the RTF is read without the theme style.
                var themeStyle = TextBaseFormat is DefaultTextBaseFormat ? null : Editor.Document.ThemeStyle;
                var content = RtfConverter.RtfToContent(value, colorFactory, themeStyle);

                if (content == null)
                {
                    throw new ArgumentException(@"Could not load RTF", nameof(Rtf));
                }

                // Clearing happens only after the RTF has parsed, so a failed load leaves the
                // existing content in place.
                Editor.Clear();
                Editor.Insert(content, InsertionStyleInheritance.FromPrevious);
            }
        }

        /// <summary>
        /// Gets a list of merged character ranges with the corresponding fallback font.
        /// </summary>
        private IEnumerable<(string family, int start, int end)> GetFontFamilyRangesWithFallback()
        {
            // Laying out first makes the fallback ranges reflect the current content.
            UpdateLayout();
            return TextDocument.MergeAdjacentFontRanges(layout.GetFontFallbackRanges());
        }

        public FontMetrics GetFontMetrics(string fontFamily, FontStyle fontStyle, double fontSize)
        {
            return Forms.Instances.TextRenderingEngine.GetFontMetrics(fontFamily, fontStyle, fontSize);
        }

        public bool Wrap
        {
            get => layout.Wrap;
            set => layout.Wrap = value;
        }

        public TextDirection TextDirection
        {
            get => textDirection;
            set
            {
                if (textDirection != value)
                {
                    textDirection = value;
                    layout.Bounds = ToInternalLayoutBounds(LayoutBounds, true);
                }
            }
        }

        /// <summary>
        /// Example: 200 by 100 at (30,40) with Rotated90 becomes 100 by 200 at (0,0), and 86 by 200
        /// when checkScrollbar is set and content overflows with scrolling on.
        /// </summary>
        private Rectangle ToInternalLayoutBounds(Rectangle bounds, bool checkScrollbar = false)
        {
            bounds.Location = Point.Empty;

            if (TextDirectionIsRotatedVertical)
            {
                // Rotate bounds
                (bounds.Height, bounds.Width) = (bounds.Width, bounds.Height);
            }

            // Consider vertically text overflow vs. scrollbar
            if (checkScrollbar && StageScrollableHeight > 0 && ScrollOnOverflow)
            {
                bounds.Width -= 14;
            }

            return bounds;
        }

        /// <summary>
        /// Reverses ToInternalLayoutBounds: the scrollbar width is added before the swap, so for
        /// vertical text it lands on the external height. Example: with LayoutBounds 100 by 200 at
        /// (10,20) and Rotated270, an internal 150 by 100 becomes 100 by 150 offset by 50 to
        /// (10,70), keeping the bottom edge; Rotated90 keeps the right edge instead.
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
                // Restore external bounds
                (bounds.Height, bounds.Width) = (bounds.Width, bounds.Height);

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

        public void SelectAll()
        {
            Editor.SelectAll();
        }

        public void Select(int selectionStart, int selectionLength)
        {
            // The range runs from start to start + length, so (5,3) covers 5 up to 8.
            Editor.SetSelection(new Range(selectionStart, selectionStart + selectionLength), false);
        }

        private Graphics CreateGraphics()
        {
            // Graphics for the desktop handle, IntPtr.Zero; callers dispose it after the layout
            // pass.
            return Graphics.FromHwnd(IntPtr.Zero);
        }

        public void UpdateLayout()
        {
            using var gx = CreateGraphics();
            layout.UpdateLayout(gx);
        }

        /// <summary>
        /// Expand the width of a layout bounds to fit the current content within a target height.
        /// </summary>
        /// <param name="targetHeight">Target height for the LayoutBounds in pixels.</param>
        /// <param name="maxWidth">Maximum width not to exceed in pixels.</param>
        public void ExpandWidthToFitHeight(int targetHeight, int maxWidth)
        {
            var bounds = LayoutBounds;

            // Minimum width goes in to min, since this layout has wrapping active.
            var min = 1;
            var correctedWidth = maxWidth;

            using var gx = CreateGraphics();
            // A separate layout is probed so the main layout's bounds are not changed by the
            // search; it is disposed on return.
            using var layout2 = TextRenderingEngine.CreateLayout(Editor.Document, Editor, fontCache, colorFactory);

            layout2.Wrap = true;

            // Binary search: min is the floor 1 or a width found too narrow, maxWidth the
            // narrowest width seen to fit or the caller's cap. Example with cap 400: 200 fits, so
            // maxWidth becomes 200; 100 is too tall, so min becomes 100; this goes on until they
            // are one apart. If nothing fits the cap is kept, and with a cap of 2 or less the loop
            // never runs.
            while (maxWidth - min > 1)
            {
                var candidateWidth = (min + maxWidth) / 2;

                layout2.Bounds = ToInternalLayoutBounds(new Rectangle(Point.Empty, new Size(candidateWidth, targetHeight)));

                layout2.UpdateLayout(gx);

                if ((int)Math.Ceiling(layout2.Occupied.Height) <= targetHeight)
                {
                    correctedWidth = candidateWidth;
                    maxWidth = candidateWidth;
                }
                else
                {
                    min = candidateWidth;
                }
            }

            // Only the size changes; the location of LayoutBounds is kept, and the assignment runs
            // the LayoutBounds setter.
            bounds.Width = correctedWidth;
            bounds.Height = targetHeight;

            LayoutBounds = bounds;
        }

        private bool TextDirectionIsRotatedVertical
            => TextDirection == TextDirection.Rotated270 || TextDirection == TextDirection.Rotated90;

        public float LayoutScale => layout.Scale;

        /// <summary>
        /// Font metrics are offered only under the DirectWrite engine.
        /// </summary>
        public bool CanGetFontMetrics => TextRenderingEngine.EngineType == RenderingEngineType.DirectWrite;

        public void Dispose()
        {
            // Each reference is null-checked, so a reader built without a rendering engine can
            // still be disposed.
            if (Editor != null)
            {
                Editor.Document.Changed -= OnContentChanged;
            }

            if (layout != null)
            {
                layout.ValidateLayout -= OnValidateLayout;
            }

            if (layout != null)
            {
                layout.LayoutUpdated -= OnLayoutUpdated;
            }

            if (TextRenderingEngine != null)
            {
                TextRenderingEngine.EngineTypeChanged -= OnRenderingEngineChanged;
            }

            Editor?.Dispose();
            layout?.Dispose();
            fontCache?.Dispose();
            textPaneThemeStyle?.Dispose();
        }


        /// <summary>
        /// Process the provided document state for font fallback. 
        /// </summary>
        /// <param name="documentState">the document state to process</param>
        /// <returns>the document state, updated for font fallback if applicable.</returns>
        public string ProcessFontFallback(string documentState, FontFallbackAnalytics analytics = null)
        {
            // The input string is returned unchanged on every path, including any exception; the
            // call replaces this reader's content and at most records analytics.
            try
            {
                LoadRtfOrState(documentState);

                var hasFallbackFont = GetFontFamilyRangesWithFallback().Any(range => !string.IsNullOrEmpty(range.family));

                if (hasFallbackFont)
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
