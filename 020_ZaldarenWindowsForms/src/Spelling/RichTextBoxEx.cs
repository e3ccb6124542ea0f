/*
 * Extends the rich text box with spell checker attachment and with typed properties for character
 * formatting, both for the current selection and for the control's default format. Reads send
 * GETCHARFORMAT and check the returned dwMask; a cleared mask bit is reported as None, Auto, an
 * empty string, Color.Empty or 0. Writes build a CHARFORMAT and go through SetCharFormat.
 * SetCharFormat chooses whole document, selection or default format from SelectionOnly, the
 * selection length and its defaultOnly flag. Whole-document writes are wrapped in
 * BeginUpdate/EndUpdate and followed by NotifyFormattingChanged. SetFontCase changes letter case
 * but keeps formatting by rebuilding the range in a scratch control.
 */
using System;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Text;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Undo;
using Selection = Zaldaren.Runtime.InteropServices.SCF;

namespace Zaldaren.Windows.Forms.Spelling
{
    [Guid("1FEE489F-A555-4408-8FBF-3F69F8C57A43")]
    [ClassInterface(ClassInterfaceType.None)]
    public partial class RichTextBoxEx : RichTextBox, IBlock, IClipboard, IAutoScaleFont, ITextControl, ITextReader, IDisposable, IUndoRedo, IUndoManagerActivity, ITextDocument
    {
        #region SpellChecker

        /// <summary>
        /// Backing field for SpellChecker. The setter keeps exactly one SettingsChanged
        /// subscription, and it is always on the checker currently held here.
        /// </summary>
        SpellChecker spellchecker;
        [DefaultValue(null)]
        [Browsable(false)]
        public SpellChecker SpellChecker
        {
            get { return spellchecker; }
            set
            {
                // Assigning the same instance again does nothing, so the handler is never added
                // twice and no extra check runs.
                if (spellchecker != value)
                {
                    if (spellchecker != null)
                    {
                        // The old checker is unhooked first, so its later settings changes no
                        // longer trigger checks on this control.
                        spellchecker.SettingsChanged -= SpellcheckerSettingsChanged;
                    }
                    spellchecker = value;
                    if (spellchecker != null)
                    {
                        spellchecker.SettingsChanged += SpellcheckerSettingsChanged;
                        // Attaching a checker starts a check right away. Assigning null only
                        // detaches and runs no check.
                        SpellCheck(false);
                    }
                }
            }
        }

        /// <summary>
        /// Reruns the check, with the same argument the setter uses, each time the attached checker
        /// raises SettingsChanged.
        /// </summary>
        void SpellcheckerSettingsChanged(object sender, EventArgs e)
        {
            SpellCheck(false);
        }
        #endregion

        #region BeginUpdate, EndUpdate       

        nint eventmask;
        int eventcount;
        int suspendcount;
        int markupcount;
        protected int freezecount;
        int updatecount;

        Zaldaren.Runtime.InteropServices.CHARRANGE saverange;
        bool skipped;

        System.Timers.Timer timer;
        /// <summary>
        /// Static, so every RichTextBoxEx instance in the process shares this one flag.
        /// </summary>
        static bool checking;
        Zaldaren.Runtime.InteropServices.CHARRANGE selectedwordrange;
        CommandContextMenuStrip spellingContextMenuStrip;
        protected CommandContextMenuStrip editContextMenuStrip;
        bool leftMouseDown;
        bool removinglink;
        bool transparent;
        CHARFORMAT painterformat;
        PainterMode paintermode;
        bool shiftDown;
        Zaldaren.Enums.VerticalAlign verticalalign;
        Zaldaren.Enums.TextDirection textDirection;
        bool hidesel;
        string livestate;
        Zaldaren.Runtime.InteropServices.CHARRANGE livecharrange;
        int livepreviewcount;
        TextAutofit autoFit;

        /// <summary>
        /// Reading Handle creates the window if it does not exist yet, so this call can force
        /// handle creation.
        /// </summary>
        public void RequestResize()
        {
            user32.SendMessage(Handle, Zaldaren.Runtime.InteropServices.Messages.REQUESTRESIZE, 0, 0);
        }

        #endregion

        #region FormatRectangle

        /// <summary>
        /// Gets or sets the format rectangle.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Rectangle FormatRectangle
        {
            get
            {
                // Rectangle.Empty means unset. Until a value is assigned, the property follows the
                // control's current Bounds, and assigning Rectangle.Empty brings that behaviour
                // back.
                return formatrectangle == Rectangle.Empty ? Bounds : formatrectangle;
            }
            set
            {
                formatrectangle = value;
            }
        }

        #endregion

        #region SelectionOnly

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SelectionOnly
        {
            get { return selectiononly; }
            set { selectiononly = value; }
        }

        /// <summary>
        /// Returns one of three codes. It is 4 when SelectionOnly is false. When SelectionOnly is
        /// true it is 1 for a non-empty selection and 3 for an empty one; for example,
        /// SelectionOnly true with the caret alone gives 3.
        /// </summary>
        int SelectionCode
        {
            get { return selectiononly ? SelectionLength == 0 ? 3 : 1 : 4; }
        }
        #endregion

        #region SelectionUnderline

        /// <summary>
        /// Style and color share the single bUnderlineType byte. UnderlineStyle.Mask and
        /// UnderlineColor.Mask separate them, and each setter rebuilds the whole byte from both
        /// parts.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public UnderlineStyle SelectionUnderlineStyle
        {
            get
            {
                CHARFORMAT format = new CHARFORMAT();
                format.cbSize = Marshal.SizeOf(format);
                user32.SendMessage(Handle, Messages.GETCHARFORMAT, Selection.SELECTION, ref format);
                // Both the UNDERLINETYPE mask bit and the UNDERLINE effect bit must be set;
                // otherwise the result is None, even if a type value is stored.
                if ((format.dwMask & CharFormatMask.UNDERLINETYPE) == 0)
                    return UnderlineStyle.None;
                if ((format.dwEffects & CharFormatEffect.UNDERLINE) == 0)
                    return UnderlineStyle.None;
                // Keeps only the style bits. The color bits in the same byte are read by
                // SelectionUnderlineColor.
                return (UnderlineStyle)(format.bUnderlineType & (byte)UnderlineStyle.Mask);
            }
            set
            {
                // Reads the current color first so a style change keeps it. Choosing None forces
                // Auto, so removing the underline also drops its color.
                var color = SelectionUnderlineColor;
                if (value == UnderlineStyle.None)
                    color = UnderlineColor.Auto;

                CHARFORMAT format = new CHARFORMAT();
                format.cbSize = Marshal.SizeOf(format);
                format.dwMask = CharFormatMask.UNDERLINETYPE;
                format.bUnderlineType = (byte)((byte)value | (byte)color);
                SetCharFormat(format);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the selection is underlined.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool SelectionUnderlined
        {
            get
            {
                CHARFORMAT format = new CHARFORMAT();
                format.cbSize = Marshal.SizeOf(format);
                user32.SendMessage(Handle, Messages.GETCHARFORMAT, Selection.SELECTION, ref format);
                // A selection counts as underlined either when the UNDERLINE effect is set or when
                // bAnimation equals 1.
                return (format.dwEffects & CharFormatEffect.UNDERLINE) > 0 || format.bAnimation == 1;
            }
            set
            {
                //ensure these cleared first
                this.MarkSelection(UnderlineStyle.Single, UnderlineColor.Auto);

                CHARFORMAT format = new CHARFORMAT();
                format.cbSize = Marshal.SizeOf(format);
                // The full current format is read, but only UNDERLINE and ANIMATION are in the
                // mask. Any change to underline state therefore also resets bAnimation to 0, which
                // stops the bAnimation==1 case from reporting underline.
                user32.SendMessage(Handle, Messages.GETCHARFORMAT, Selection.SELECTION, ref format);
                format.dwMask = CharFormatMask.UNDERLINE | CharFormatMask.ANIMATION;
                format.dwEffects = value ? CharFormatEffect.UNDERLINE : 0;
                format.bAnimation = 0;
                SetCharFormat(format);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual UnderlineColor SelectionUnderlineColor
        {
            get
            {
                CHARFORMAT format = new CHARFORMAT();
                format.cbSize = Marshal.SizeOf(format);
                user32.SendMessage(Handle, Messages.GETCHARFORMAT, Selection.SELECTION, ref format);
                if ((format.dwMask & CharFormatMask.UNDERLINETYPE) == 0)
                    return UnderlineColor.Auto;
                // Unlike the style getter, this one does not check the UNDERLINE effect bit. It
                // returns whatever color bits are stored whenever the type mask bit is set.
                return (UnderlineColor)(format.bUnderlineType & (byte)UnderlineColor.Mask);
            }
            set
            {
                // Mirrors the style setter. A color cannot be applied without a style: while the
                // style is None, the color becomes Auto, so setting a color alone never creates an
                // underline.
                var style = SelectionUnderlineStyle;
                if (style == UnderlineStyle.None)
                    value = UnderlineColor.Auto;

                CHARFORMAT format = new CHARFORMAT();
                format.cbSize = Marshal.SizeOf(format);
                format.dwMask = CharFormatMask.UNDERLINETYPE;
                format.bUnderlineType = (byte)((byte)style | (byte)value);
                SetCharFormat(format);
            }
        }
        #endregion

        #region SelectionFont

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FontStyle SelectionFontStyle
        {
            // Builds the value from four separate getters, and each one makes its own
            // GETCHARFORMAT round trip. A flag that is not reported as fully True is left out.
            get
            {
                FontStyle value = FontStyle.Regular;
                if (SelectionFontBold)
                    value |= FontStyle.Bold;
                if (SelectionFontItalic)
                    value |= FontStyle.Italic;
                if (SelectionUnderlined)
                    value |= FontStyle.Underline;
                if (SelectionFontStrikeout)
                    value |= FontStyle.Strikeout;
                return value;
            }
            set
            {
                // All four flags are written every time, so any style missing from value is
                // actively cleared on the selection. Underline goes through SelectionUnderlined,
                // which also calls MarkSelection.
                SelectionFontBold = ((value & FontStyle.Bold) > 0);
                SelectionFontItalic = ((value & FontStyle.Italic) > 0);
                SelectionUnderlined = ((value & FontStyle.Underline) > 0);
                SelectionFontStrikeout = ((value & FontStyle.Strikeout) > 0); ;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool SelectionFontBold
        {
            // Only BoolState.True counts as bold. Every other state GetSelectionEffect returns is
            // reported as false.
            get { return GetSelectionEffect(CharFormatEffect.BOLD) == BoolState.True; }
            set { SetSelectionEffect(CharFormatEffect.BOLD, value); }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool SelectionFontItalic
        {
            get { return GetSelectionEffect(CharFormatEffect.ITALIC) == BoolState.True; }
            set { SetSelectionEffect(CharFormatEffect.ITALIC, value); }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool SelectionFontStrikeout
        {
            get { return GetSelectionEffect(CharFormatEffect.STRIKEOUT) == BoolState.True; }
            set { SetSelectionEffect(CharFormatEffect.STRIKEOUT, value); }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CapitalizationType SelectionCapitalizationType
        {
            get
            {
                // AllCaps is checked first. If both effects are set, for example after setting
                // AllCaps over existing SmallCaps, the getter reports AllCaps.
                if (GetSelectionEffect(CharFormatEffect.ALLCAPS) == BoolState.True)
                    return CapitalizationType.AllCaps;
                if (GetSelectionEffect(CharFormatEffect.SMALLCAPS) == BoolState.True)
                    return CapitalizationType.SmallCaps;
                return CapitalizationType.None;
            }
            set
            {
                // Setting one capitalisation does not clear the other. Only None clears both.
                if (value == CapitalizationType.AllCaps)
                    SetSelectionEffect(CharFormatEffect.ALLCAPS, true);
                else if (value == CapitalizationType.SmallCaps)
                    SetSelectionEffect(CharFormatEffect.SMALLCAPS, true);
                else if (value == CapitalizationType.None)
                {
                    SetSelectionEffect(CharFormatEffect.ALLCAPS, false);
                    SetSelectionEffect(CharFormatEffect.SMALLCAPS, false);
                }
            }
        }
        #endregion

        #region SetCharFormat

        /// <summary>
        /// Applies cf with a scope chosen here. With defaultOnly it goes to the default format, and
        /// the selection and update bracket are left alone. With SelectionOnly false it selects the
        /// whole text inside BeginUpdate/EndUpdate. Otherwise it goes to the current selection,
        /// with an extra flag when that selection is empty.
        /// </summary>
        internal void SetCharFormat(CHARFORMAT cf, bool defaultOnly = false)
        {
            bool setEmptySelection = SelectionLength == 0 && !defaultOnly;
            bool setWholeDocument = !SelectionOnly && !defaultOnly;

            if (setWholeDocument)
                BeginUpdate();
            try
            {                
                // An empty control first gets a single space so the format has text to land on.
                // Afterwards the resulting format is read back, the text cleared, and the format
                // reapplied to the now empty control.
                bool wasEmpty = TextLength == 0;
                if (wasEmpty)
                    Text = " ";
                // The wParam is built from flags. Worked cases: defaultOnly gives 0|8 = 8; whole
                // document gives 1|8 = 9; SelectionOnly with a non-empty selection gives 9;
                // SelectionOnly with an empty selection gives 1|2|8 = 11; any call on empty text
                // is replaced by 4.
                int mode = defaultOnly ? 0 : 1;
                if (setWholeDocument)
                    SetSelection(new CHARRANGE(0, -1));
                else if (setEmptySelection)
                    mode |= 2;
                mode |= 8;
                if (wasEmpty)
                    mode = 4;
                user32.SendMessage(new HandleRef(this, Handle), Zaldaren.Runtime.InteropServices.Messages.SETCHARFORMAT, (IntPtr)mode, ref cf);
                if (wasEmpty)
                {
                    CHARFORMAT charFormat = GetCharFormat();
                    Clear();
                    SetSelection(new CHARRANGE(0, -1));
                    // This goes through the ref overload, not through this method, so it does not
                    // recurse into the empty-text branch again.
                    SetCharFormat(ref charFormat);
                }
            }
            finally
            {
                // Running in finally closes the update bracket even if a step throws.
                if (setWholeDocument)
                    EndUpdate();
            }
            // Raised only after the bracket is closed, and skipped if any earlier step threw.
            NotifyFormattingChanged(true);

        }
        #endregion

        #region SelectionFontCase

        /// <summary>
        /// Changes the letter case of the target range and keeps its formatting. It reads the real
        /// range, captures the paragraph and character formats, and converts the text. It then
        /// replaces the text in a scratch control loaded with the full RTF, reapplies the formats
        /// and alignment there, and copies the range back as RTF.
        /// </summary>
        public void SetFontCase(TextCase textCase)
        {
            bool setEmptySelection = SelectionLength == 0;
            bool setWholeDocument = !SelectionOnly;

            // Unlike SetCharFormat, the bracket is also opened for an empty selection, because the
            // selection is widened to a word before editing.
            if (setEmptySelection || setWholeDocument)
                BeginUpdate();
            try
            {
                if (setWholeDocument)
                    SetSelection(new CHARRANGE(0, -1));
                else if (setEmptySelection)
                    SetSelection(SelectedWordRange);

                string str = this.SelectedText;
                // When the target holds no text nothing is rewritten, but DoTextChanged still runs
                // below.
                if (!string.IsNullOrEmpty(str))
                {
                    CHARRANGE charRange = new CHARRANGE();
                    // Reads the range back from the control so charRange holds actual start and
                    // end positions, including after a (0, -1) select-all.
                    user32.SendMessage(Handle, Messages.EXGETSEL, 0, ref charRange);
                    var alignment = SelectionTextAlignment;
                    ParaFormatTable formatTable = this.GetParaFormats(charRange);
                    CharFormatTable characterFormatTable = this.GetCharFormats(charRange);
                    str = Common.ChangeCase(str, textCase);
                    using (RichTextBoxEx rtb = new RichTextBoxEx())
                    {
                        // The scratch control holds the whole document, so charRange addresses the
                        // same characters there as here.
                        rtb.SetRtfOrText(Rtf);
                        rtb.SetSelection(charRange);
                        rtb.SetSelectedText(str);
                        rtb.SetCharFormats(charRange, characterFormatTable);
                        rtb.SetParaFormats(charRange, formatTable);
                        rtb.SelectionTextAlignment = alignment;
                        rtb.SetSelection(charRange);
                        // Only the selected RTF is copied back, replacing the same range in this
                        // control, which is then reselected.
                        this.SelectedRtf = rtb.SelectedRtf;
                        this.SetSelection(charRange);
                    }
                    // The alignment is set again in this control after the paste, as well as in
                    // the scratch control.
                    SelectionTextAlignment = alignment;
                }
            }
            finally
            {
                if (setEmptySelection || setWholeDocument)
                    EndUpdate();
            }
            DoTextChanged();
        }
        #endregion

        #region Font

        /// <summary>
        /// Setting ForeColor also writes DefaultFontColor, so the default character format follows
        /// the control's color.
        /// </summary>
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
                DefaultFontColor = value;
            }
        }

        /// <summary>
        /// Setting Font also writes it into the default character format through SetCharFormatFont.
        /// </summary>
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
                SetCharFormatFont(value);
            }
        }

        /// <summary>
        /// Forces the handle for the RichTextBox control to be created.
        /// </summary>
        void ForceHandleCreate()
        {
            if (!IsHandleCreated)
                CreateHandle();
        }

        /// <summary>
        /// Builds a CHARFORMAT from a GDI+ Font. Face, charset and pitch come from a LOGFONT, and
        /// the mask covers size, face, charset and all four style bits, so styles the font lacks
        /// are cleared. It is sent directly with wParam 0 and does not go through SetCharFormat.
        /// </summary>
        void SetCharFormatFont(Font value)
        {
            // The message needs a window, so the handle is created first if it does not exist yet.
            ForceHandleCreate();

            var logFont = new LOGFONT();
            value.ToLogFont(logFont);
            CharFormatMask dwMask = CharFormatMask.SIZE | CharFormatMask.FACE | CharFormatMask.CHARSET |
                CharFormatMask.BOLD | CharFormatMask.ITALIC | CharFormatMask.UNDERLINE | CharFormatMask.STRIKEOUT;
            int style = 0;
            if (value.Bold)
                style |= (int)CharFormatEffect.BOLD;
            if (value.Italic)
                style |= (int)CharFormatEffect.ITALIC;
            if (value.Strikeout)
                style |= (int)CharFormatEffect.STRIKEOUT;
            if (value.Underline)
                style |= (int)CharFormatEffect.UNDERLINE;

            CHARFORMAT charFormat = new CHARFORMAT();
            charFormat.cbSize = Marshal.SizeOf(charFormat);
            charFormat.szFaceName = logFont.lfFaceName;
            charFormat.dwMask = dwMask;
            charFormat.dwEffects = (CharFormatEffect)style;
            // yHeight is in twips, 20 per point; a 12 point font gives 240.
            charFormat.yHeight = (int)(value.SizeInPoints * 20f);

            charFormat.bCharSet = logFont.lfCharSet;
            charFormat.bPitchAndFamily = logFont.lfPitchAndFamily;

            user32.SendMessage(Handle, Messages.SETCHARFORMAT, 0, ref charFormat);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DefaultFontName
        {
            get
            {
                CHARFORMAT format = new CHARFORMAT();
                format.cbSize = Marshal.SizeOf(format);
                user32.SendMessage(Handle, Messages.GETCHARFORMAT, 0, ref format);
                // An empty string means the FACE mask bit came back cleared.
                if ((format.dwMask & CharFormatMask.FACE) <= 0)
                    return string.Empty;
                return format.szFaceName;
            }
            set
            {
                var style = new CHARFORMAT();
                style.cbSize = Marshal.SizeOf(style);
                style.dwMask = CharFormatMask.FACE;
                style.szFaceName = value;
                // defaultOnly makes SetCharFormat send mode 8, or 4 on empty text, without
                // changing the selection.
                SetCharFormat(style, true);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float DefaultFontSizeInPoints
        {
            get
            {
                CHARFORMAT format = new CHARFORMAT();
                format.cbSize = Marshal.SizeOf(format);
                user32.SendMessage(Handle, Messages.GETCHARFORMAT, 0, ref format);
                if ((format.dwMask & CharFormatMask.SIZE) <= 0)
                    return 0.0f;
                // Converts twips to points: 240 / 1440 * 72 = 12.
                return ((float)format.yHeight / 1440.0f) * 72.0f;
            }
            set
            {
                var style = new CHARFORMAT();
                style.cbSize = Marshal.SizeOf(style);
                style.dwMask = CharFormatMask.SIZE;
                // Converts points to twips, and the int cast drops any fraction; 12 points gives
                // 240.
                style.yHeight = (int)(value / 72.0f * 1440.0f);
                SetCharFormat(style, true);
            }
        }

        /// <summary>
        /// Default forecolor.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color DefaultFontColor
        {
            get
            {
                CHARFORMAT format = new CHARFORMAT();
                format.cbSize = Marshal.SizeOf(format);
                user32.SendMessage(Handle, Messages.GETCHARFORMAT, 0, ref format);
                // Color.Empty stands for automatic color in both directions. The getter returns it
                // when the COLOR bit is absent or AUTOCOLOR is set, and the setter turns it into
                // AUTOCOLOR.
                if ((format.dwMask & CharFormatMask.COLOR) == 0 ||
                    (format.dwEffects & CharFormatEffect.AUTOCOLOR) > 0)
                    return Color.Empty;
                return ColorTranslator.FromWin32(format.crTextColor);

            }
            set
            {
                var format = new CHARFORMAT();
                format.cbSize = Marshal.SizeOf(format);
                format.dwMask = CharFormatMask.COLOR;
                if (value.IsEmpty)
                    format.dwEffects = CharFormatEffect.AUTOCOLOR;
                else
                    format.crTextColor = ColorTranslator.ToWin32(value);
                SetCharFormat(format, true);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual GdiFont GdiFont
        {
            get
            {
                var name = DefaultFontName;
                var size = DefaultFontSizeInPoints;
                // Returns null unless both a face name and a positive size are present. The style
                // comes from the control's Font, not from the character format.
                if (!string.IsNullOrEmpty(name) && size > 0.0f)
                    return new GdiFont(name, size, Font.Style);
                return null;
            }
            set
            {
                try
                {
                    // The normal path sets Font, which also updates the default character format
                    // through the Font setter.
                    Font = value.ToFont();
                }
                catch (Exception)
                {
                    try
                    {
                        // Fallback when building the font fails: it uses Fonts.DefaultFont with
                        // the requested size and style, and ignores any error from that too.
                        Font = new Font(Fonts.DefaultFont, value.SizeInPoints, value.Style);
                    }
                    catch
                    {
                    }
                    // The requested name, size and style effects are then written straight into
                    // the default character format. That format can therefore carry a face name
                    // that the control's Font does not.
                    DefaultFontName = value.Name;
                    DefaultFontSizeInPoints = value.SizeInPoints;
                    var effect = CharFormatEffect.NONE;
                    if ((value.Style & FontStyle.Bold) > 0)
                        effect |= CharFormatEffect.BOLD;
                    if ((value.Style & FontStyle.Italic) > 0)
                        effect |= CharFormatEffect.ITALIC;
                    if ((value.Style & FontStyle.Underline) > 0)
                        effect |= CharFormatEffect.UNDERLINE;
                    if ((value.Style & FontStyle.Strikeout) > 0)
                        effect |= CharFormatEffect.STRIKEOUT;
                    SetDefaultEffect(effect, true);
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GdiFont SelectionGdiFont
        {
            get
            {
                CHARFORMAT style = new CHARFORMAT();
                style.cbSize = Marshal.SizeOf(style);
                // Reads the selection format, passing 1 as the wParam, as the other selection
                // getters in this region do.
                user32.SendMessage(Handle, Messages.GETCHARFORMAT, 1, ref style);
                string fontName = (style.dwMask & CharFormatMask.FACE) > 0 ? style.szFaceName : string.Empty;
                float fontSize = SelectionFontSizeInPoints;
                if (!string.IsNullOrEmpty(fontName) && fontSize > 0.0f)
                    return new GdiFont(fontName, fontSize, SelectionFont?.Style ?? FontStyle.Regular);
                return null;
            }
            set
            {
                // A null value is ignored and the selection is left unchanged.
                if (value == null)
                    return;
                // Name, size and effects are applied by three separate SetCharFormat-based writes.
                // Each one raises its own NotifyFormattingChanged and, when SelectionOnly is
                // false, opens its own update bracket.
                SelectionFontName = value.Name;
                SelectionFontSizeInPoints = value.SizeInPoints;
                var effect = CharFormatEffect.NONE;
                if ((value.Style & FontStyle.Bold) > 0)
                    effect |= CharFormatEffect.BOLD;
                if ((value.Style & FontStyle.Italic) > 0)
                    effect |= CharFormatEffect.ITALIC;
                if ((value.Style & FontStyle.Underline) > 0)
                    effect |= CharFormatEffect.UNDERLINE;
                if ((value.Style & FontStyle.Strikeout) > 0)
                    effect |= CharFormatEffect.STRIKEOUT;
                // Only the style bits present in value are combined and passed, with true.
                SetSelectionEffect(effect, true);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string SelectionFontName
        {
            get
            {
                CHARFORMAT style = new CHARFORMAT();
                style.cbSize = Marshal.SizeOf(style);
                user32.SendMessage(Handle, Messages.GETCHARFORMAT, 1, ref style);
                // bPitchAndFamily is used as a marker here: 1 turns the face into a heading theme
                // name and 2 into a body theme name, matching what the setter stores.
                string name = (style.dwMask & CharFormatMask.FACE) > 0 ? style.szFaceName : string.Empty;
                if (string.IsNullOrEmpty(name))
                    return name;
                if (style.bPitchAndFamily == 1)
                    name = ThemeFontNames.CreateHeadingFontName(name);
                else if (style.bPitchAndFamily == 2)
                    name = ThemeFontNames.CreateBodyFontName(name);
                return name;
            }
            set
            {
                var style = new CHARFORMAT();
                style.cbSize = Marshal.SizeOf(style);
                style.dwMask = CharFormatMask.FACE | CharFormatMask.CHARSET;
                // A theme font name is recognised and its marker stored in bPitchAndFamily, and
                // the name is then reduced to the real face name before it is sent.
                if (ThemeFontNames.IsHeadingFontName(value))
                {
                    style.bPitchAndFamily = 1;
                    value = ThemeFontNames.CleanHeadingFontName(value);
                }
                else if (ThemeFontNames.IsBodyFontName(value))
                {
                    style.bPitchAndFamily = 2;
                    value = ThemeFontNames.CleanBodyFontName(value);
                }
                style.szFaceName = value;
                // The charset defaults to 0 and is replaced by the CharSet from Fonts.Definitions
                // when that face has a definition there.
                style.bCharSet = 0;
                var gf = Fonts.Definitions.GetFontNameDefinition(value);
                if (gf is not null)
                    style.bCharSet = (byte)gf.CharSet;

                // The scope follows SetCharFormat's rules: the whole document when SelectionOnly
                // is false, otherwise the selection.
                SetCharFormat(style);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual float SelectionFontSizeInPoints
        {
            get
            {
                CHARFORMAT style = new CHARFORMAT();
                style.cbSize = Marshal.SizeOf(style);
                user32.SendMessage(Handle, Messages.GETCHARFORMAT, 1, ref style);
                // Returns 0 when the SIZE bit is cleared in the returned mask; GdiFont-building
                // callers treat 0 as no usable size.
                if ((style.dwMask & CharFormatMask.SIZE) <= 0)
                    return 0.0f;
                return ((float)style.yHeight / 1440.0f) * 72.0f;
            }
            set
            {
                var style = new CHARFORMAT();
                style.cbSize = Marshal.SizeOf(style);
                style.dwMask = CharFormatMask.SIZE;
                // Same points-to-twips conversion as DefaultFontSizeInPoints, but applied through
                // SetCharFormat without defaultOnly, so SelectionOnly decides the scope.
                style.yHeight = (int)(value / 72.0f * 1440.0f);


                SetCharFormat(style);
            }
        }
        #endregion

    }
}
