/*
 * Text pane for plain text editing that acts as its own base text format and as the provider the
 * rendering chain reads. CreateDocument builds a PlainTextDocument whose content and blocks take
 * their default font, size and colour from TextBaseFormat. By default that format is the pane
 * itself, which derives its defaults from DisplayFont and DisplayForeColor; the constructor or the
 * TextBaseFormat property can assign another. The pane also attaches themed scroll bars, maps
 * Ctrl+Z and Ctrl+Y to undo and redo, and pastes only as Unicode text.
 */
using Zaldaren.Configuration;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Text;
using Zaldaren.Text.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Drawing.Text;
using System;
using System.ComponentModel;
using Zaldaren.Windows.Forms.Spelling;
using TextAlign = Zaldaren.Enums.TextAlign;

namespace Zaldaren.Windows.Forms
{
    public class PlainTextPane : TextPane, ITextBaseFormat, ITextBaseFormatProvider
    {
        /// <summary>
        /// Recreated each time a window handle is created, and released in Dispose.
        /// </summary>
        private MetroScrollBarWrapper scrollBars;

        /// <summary>
        /// Passing this makes the pane the format provider for every block and span of the
        /// document.
        /// </summary>
        protected override SpellCheckedDocument CreateDocument()
        {
            return new PlainTextDocument(editor, this);
        }

        /// <summary>
        /// The parameterless constructor runs first and sets the pane as its own format; the given
        /// format then replaces it.
        /// </summary>
        public PlainTextPane(ITextBaseFormat textBaseFormat) : this()
        {
            TextBaseFormat = textBaseFormat;
        }
        /// <summary>
        /// Backing value for DefaultText.
        /// </summary>
        private string defaulttext = string.Empty;
        /// <summary>
        /// In design mode the constructor returns at once, leaving DisplayFont null, so the format
        /// getters fall back to Fonts.DefaultFont and 8 points. Otherwise it sets an 11-point theme
        /// font, black text and a scale factor of 1, and makes the pane its own base format.
        /// </summary>
        public PlainTextPane()
        {
            if (IDE.DesignMode) { return; }
            this.DisplayFont = new GdiFont(Metro.MetroTheme.Fontname, 11f);
            this.DisplayForeColor = System.Drawing.Color.Black;
            ScaleFactor = 1f;
            this.AdjustForDpi = true;
            TextBaseFormat = this;
        }

        /// <summary>
        /// Raised by the matching protected _Click handlers; each handler does nothing when its
        /// event has no subscribers.
        /// </summary>
        public event EventHandler OnAddHyperLink;
        public event EventHandler OnEditHyperLink;
        public event EventHandler OnOpenHyperLink;
        public event EventHandler OnCopyHyperLink;
        public event EventHandler OnRemoveHyperLink;

        private HyperlinkFormat SelectedHyperlink()
        {
            return null;
        }

        /// <summary>
        /// Forwards the original sender and args unchanged.
        /// </summary>
        protected void AddHyperLink_Click(object sender, EventArgs e)
        {
            if (OnAddHyperLink != null)
            {
                OnAddHyperLink(sender, e);
            }
        }

        protected void EditHyperLink_Click(object sender, EventArgs e)
        {
            if (OnEditHyperLink != null)
            {
                OnEditHyperLink(SelectedHyperlink(), e);
            }
        }

        protected void OpenHyperLink_Click(object sender, EventArgs e)
        {
            if (OnOpenHyperLink != null)
            {
                OnOpenHyperLink(SelectedHyperlink().Id, e);
            }
        }

        protected void CopyHyperLink_Click(object sender, EventArgs e)
        {
            if (OnCopyHyperLink != null)
            {
                OnCopyHyperLink(SelectedHyperlink().Id, e);
            }
        }

        protected void RemoveHyperLink_Click(object sender, EventArgs e)
        {
            if (OnRemoveHyperLink != null)
            {
                OnRemoveHyperLink(SelectedHyperlink().Id, e);
            }
        }

        #region ITextBaseFormat

        /// <summary>
        /// Follows DisplayFont when one is set, so span fonts match the pane's display font;
        /// otherwise it falls back to Fonts.DefaultFont.
        /// </summary>
        string ITextBaseFormat.DefaultFontName
        {
            get
            {
                if (this.DisplayFont != null) { return this.DisplayFont.Name;}
                return Fonts.DefaultFont;
            }
        }

        public ITextStyleRef DefaultTextStyle => null;

        public IThemeTextStyleFactory ThemeTextStyleFactory => null;

        string ITextBaseFormat.MajorFontName
        {
            get { return Fonts.DefaultFont; }
        }

        string ITextBaseFormat.MinorFontName
        {
            get { return Fonts.DefaultFont; }
        }

        /// <summary>
        /// Defined in points, not pixels.
        /// </summary>
        float ITextBaseFormat.DefaultFontSize
        {
            // PlainTextBlock multiplies this value by the display scale factor when it builds
            // spans.
            get
            {
                if (this.DisplayFont != null) { return this.DisplayFont.SizeInPoints;}
                return 8f;
            }
        }

        TextColor ITextBaseFormat.DefaultForeColor
        {
            get 
            { 
                // Color.Empty counts as unset and falls back to black.
                if (this.DisplayForeColor != System.Drawing.Color.Empty)
                {
                    return this.DisplayForeColor;
                }
                return System.Drawing.Color.Black;
            }
        }

        System.Drawing.Color ITextBaseFormat.DefaultLinkColor
        {
            get { return System.Drawing.Color.Blue; }
        }

        System.Drawing.FontStyle ITextBaseFormat.DefaultFontStyle
        {
            get { return System.Drawing.FontStyle.Regular; }
        }

        bool ITextBaseFormat.DefaultSmallCaps
        {
            get { return false; }
        }

        bool ITextBaseFormat.DefaultAllCaps
        {
            get { return false; }
        }

        TextAlign ITextBaseFormat.DefaultTextAlign
        {
            get { return TextAlign.Left; }
        }

        bool ITextBaseFormat.DefaultTextShadow
        {
            get { return false; }
        }

        /// <summary>
        /// PlainTextBlock resets margins, spacing and line spacing to fixed values in its own
        /// Style, whatever these defaults return.
        /// </summary>
        float ITextBaseFormat.DefaultLineSpacing
        {
            get { return BlockStyles.DefaultBase.LineSpacing.Value; }
        }

        LineSpacingRule ITextBaseFormat.DefaultLineSpacingRule
        {
            get { return BlockStyles.DefaultBase.LineSpacingRule.Value; }
        }

        float ITextBaseFormat.DefaultFirstLineMargin
        {
            get { return BlockStyles.DefaultBase.FirstLineMargin.Value; }
        }

        float ITextBaseFormat.DefaultLeadingMargin
        {
            get { return BlockStyles.DefaultBase.LeadingMargin.Value; }
        }

        float ITextBaseFormat.DefaultSpacingBefore
        {
            get { return BlockStyles.DefaultBase.SpacingBefore.Value; }
        }

        float ITextBaseFormat.DefaultSpacingAfter
        {
            get { return BlockStyles.DefaultBase.SpacingAfter.Value; }
        }

        System.Drawing.Color ITextBaseFormat.GetColor(TextColor textColor)
        {
            // Only custom colours keep their own value; theme colours become black.
            if (textColor.ThemeColorType == ThemeColorType.CustomColor)
            {
                return textColor.Color;
            }
            else
            {
                return System.Drawing.Color.Black;
            }
        }

        /// <summary>
        /// Handlers are accepted and discarded; the event is never raised, even when DisplayFont or
        /// DisplayForeColor changes.
        /// </summary>
        event EventHandler ITextBaseFormat.Changed
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Returns the format currently assigned to the pane, which is the pane itself unless
        /// replaced; blocks and spans read their defaults through this.
        /// </summary>
        ITextBaseFormat ITextBaseFormatProvider.TextBaseFormat => base.TextBaseFormat;

        #endregion

        #region Control

        /// <summary>
        /// A Windows Forms control can receive a new handle during its lifetime. Any wrapper bound
        /// to the old handle is therefore disposed before a new one is attached to the current
        /// Handle.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            scrollBars?.Dispose();
            scrollBars = new MetroScrollBarWrapper(this.Handle);
        }

        /// <summary>
        /// Scroll bars are released only on explicit disposal, before the base control is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.scrollBars != null)
            {
                this.scrollBars.Dispose();
                this.scrollBars = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Ignored in design mode. Setting it fills the pane only when the text is empty at that
        /// moment. Text already present is kept, and clearing the text later does not restore it.
        /// </summary>
        public string DefaultText
        {
            get { return defaulttext; }
            set
            {
                if (IDE.DesignMode) { return; }
                defaulttext = value;
                if (Text.Length == 0) { Text = defaulttext; }
            }
        }

        public GdiFont DisplayFont { get; set; }
        
        public System.Drawing.Color DisplayForeColor { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float ScaleFactor { get; set; }
        #endregion
        #region Control Overrides

        /// <summary>
        /// Loads RTF directly, otherwise tries the string as a document state, and falls back to
        /// plain text when the state is rejected with ArgumentException.
        /// </summary>
        public void LoadRtfOrState(string stateOrRtf)
        {
            if (DocumentStateHelper.IsRtf(stateOrRtf))
            {
                Rtf = stateOrRtf;
            }
            else
            {
                try
                {
                    this.Document.State = stateOrRtf;
                }
                catch (ArgumentException)
                {
                    this.Document.Text = stateOrRtf;
                }
            }
        }


        /// <summary>
        /// Ctrl+Y and Ctrl+Z are handled here and reported as processed, so the base control does
        /// not act on them; every other key goes to the base.
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            if (keyData == (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y))
            {
                ProcessCtrlYKey();
                return true;
            }
            else if (keyData == (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z))
            {
                ProcessCtrlZKey();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        public bool CanPasteFormat(System.Windows.Forms.DataFormats.Format dataFormat)
        {
            return ClipboardEx.ContainsData(dataFormat.Name);
        }

        /// <summary>
        /// True when the clipboard holds plain text, RTF or Unicode text.
        /// </summary>
        public override bool CanPaste
        {
            get 
            { 
                return (CanPasteFormat(System.Windows.Forms.DataFormats.GetFormat(System.Windows.Forms.DataFormats.Text)) || 
                        CanPasteFormat(System.Windows.Forms.DataFormats.GetFormat(System.Windows.Forms.DataFormats.Rtf)) || 
                        CanPasteFormat(System.Windows.Forms.DataFormats.GetFormat(System.Windows.Forms.DataFormats.UnicodeText)));
            }
        }

        /// <summary>
        /// Requests PasteFormatting.UnicodeText from the base paste, whichever of the three formats
        /// CanPaste found.
        /// </summary>
        public virtual void Paste()
        {
            base.Paste(PasteFormatting.UnicodeText);
        }

        /// <summary>
        /// Virtual, so a subclass can replace what the Ctrl+Z and Ctrl+Y keys do.
        /// </summary>
        protected virtual void ProcessCtrlZKey()
        {
            Undo();
        }

        protected virtual void ProcessCtrlYKey()
        {
            Redo();
        }
        #endregion Control Overrides
    }
}
