/*
 * Extends the WinForms RichTextBox with selection-level character and paragraph properties that
 * the base class does not expose, such as hyperlink ids, numbering, highlight colour, all caps and
 * line spacing. Each getter builds a CHARFORMAT or PARAFORMAT2, asks the native control for the
 * current selection's format, and checks the struct's mask before trusting a field. A mask bit
 * left clear means the selection mixes values, and each property picks its own fallback for that
 * case. Each setter fills only the mask bits it changes, so other attributes of the selection stay
 * as they are. CreateParams makes the window use the class from riched20.dll instead of the base
 * class.
 */
using System;
using System.Runtime.InteropServices;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Text;
using Zaldaren.Enums;
using Zaldaren.Runtime.InteropServices;
using FontStyle = System.Drawing.FontStyle;
using Color = System.Drawing.Color;
using ColorTranslator = System.Drawing.ColorTranslator;
using Encoding=System.Text.UTF8Encoding;
using CreateParams = System.Windows.Forms.CreateParams;
using HandleRef = System.Runtime.InteropServices.HandleRef;
using Math = System.Math;
using Message = System.Windows.Forms.Message;
using RichTextBox = System.Windows.Forms.RichTextBox;
using Size = System.Drawing.Size;
using SizeF = System.Drawing.SizeF;

namespace Zaldaren.Text.RichText
{
    using ComponentModel = System.ComponentModel;
    
    internal sealed class RtfConvertingRichTextBox : RichTextBox
    {
        /// <summary>
        /// Library that CreateParams loads before the window is created; it must provide the class
        /// named by WindowsEditor.
        /// </summary>
        private const string WindowsEditorDllFile = "riched20.dll";
        private const string WindowsEditor = "RichEdit20W";
        /// <summary>
        /// Static, so the library is loaded at most once per process and every instance shares the
        /// handle. It stays IntPtr.Zero until the first CreateParams read.
        /// </summary>
        private static IntPtr moduleHandle;

        [ComponentModel.Browsable(false)]
        [ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string SelectionFontName
        {
            get
            {
                // cbSize must be set before the message, or the control cannot tell which
                // CHARFORMAT layout it was given.
                var format = new CHARFORMAT();
                format.cbSize = Marshal.SizeOf(format);
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETCHARFORMAT, (IntPtr) SCF.SELECTION, ref format);
                // A clear Face bit means the selection spans more than one face name, which reads
                // as an empty string.
                if ((format.dwMask & CharFormatMask.Face) <= 0) return string.Empty;
                return format.szFaceName;
            }
        }

        [ComponentModel.Browsable(false)]
        [ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden)]
        public float? SelectionFontSize
        {
            get
            {
                var format = new CHARFORMAT();
                format.cbSize = Marshal.SizeOf(format);
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETCHARFORMAT, (IntPtr) SCF.SELECTION, ref format);
                // yHeight is in twips, and 1440 twips make an inch of 72 points, so 240 twips
                // gives 240/1440*72 = 12. A mixed size or a zero height gives null. Abs keeps the
                // result positive even if the height is negative.
                if ((format.dwMask & CharFormatMask.Size) > 0 && format.yHeight != 0)
                    return Math.Abs((float) format.yHeight/1440)*72;
                return null;
            }
        }

        [ComponentModel.Browsable(false)]
        [ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden)]
        public FontStyle SelectionFontStyle
        {
            get
            {
                var fontStyle = FontStyle.Regular;
                if (GetSelectionEffect(CharFormatEffect.Bold) == BoolState.True) fontStyle |= FontStyle.Bold;
                if (GetSelectionEffect(CharFormatEffect.Italic) == BoolState.True) fontStyle |= FontStyle.Italic;
                // Underline is read through SelectionUnderlined and not through
                // GetSelectionEffect. That way a CFU.UNDERLINE byte also counts, while
                // GetSelectionEffect reports a double underline as False. Each flag sends its own
                // EM_GETCHARFORMAT, so an Indeterminate result for Bold, Italic or Strikeout
                // leaves that style off.
                if (SelectionUnderlined) fontStyle |= FontStyle.Underline;
                if (GetSelectionEffect(CharFormatEffect.Strikeout) == BoolState.True) fontStyle |= FontStyle.Strikeout;
                return fontStyle;
            }
        }

        [ComponentModel.Browsable(false)]
        [ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden)]
        private bool SelectionUnderlined
        {
            get
            {
                var format = new CHARFORMAT();
                format.cbSize = Marshal.SizeOf(format);
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETCHARFORMAT, (IntPtr) SCF.SELECTION, ref format);
                // True if the Underline effect bit is set or the bAnimation byte equals
                // CFU.UNDERLINE. The mask is not checked, so a mixed selection can still read as
                // underlined.
                return (format.dwEffects & CharFormatEffect.Underline) > 0 || format.bAnimation == CFU.UNDERLINE;
            }
        }

        [ComponentModel.Browsable(false)]
        [ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden)]
        public Guid SelectionHyperlinkId
        {
            get
            {
                var format = new CHARFORMAT();
                format.cbSize = Marshal.SizeOf(format);
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETCHARFORMAT, (IntPtr)SCF.SELECTION, ref format);
                // The hyperlink id is stored in the character LCID, so a selection with mixed
                // LCIDs reads as Guid.Empty.
                if ((format.dwMask & CharFormatMask.LCID) == 0)
                    return Guid.Empty;

                // Decoding runs in the reverse order of the setter: LCID to int through
                // RtfConverter, then int to Guid through CommonUtils.
                return CommonUtils.IntToGuid(RtfConverter.HyperlinkIdFromLcid(format.LCID));

            }
            set
            {
                var format = new CHARFORMAT();
                format.cbSize = Marshal.SizeOf(format);
                // Only the LCID bit is set, so applying a link id leaves the selection's font,
                // size and effects untouched.
                format.dwMask |= CharFormatMask.LCID;
                format.LCID = RtfConverter.LcidFromHyperlinkId(CommonUtils.GuidToInt(value));
                SetCharFormat(ref format);
            }
        }


        [ComponentModel.Browsable(false)]
        [ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden)]
        public GdiFont SelectionGdiFont
        {
            get
            {
                var format = new CHARFORMAT();
                format.cbSize = Marshal.SizeOf(format);
                // No mask bit is checked here, so on a mixed selection the face, height and effect
                // bits are whatever the control reports.
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETCHARFORMAT, (IntPtr)SCF.SELECTION, ref format);
                var style = FontStyle.Regular;
                style |= ((format.dwEffects & CharFormatEffect.Bold) > 0 ? FontStyle.Bold : 0);
                style |= ((format.dwEffects & CharFormatEffect.Italic) > 0 ? FontStyle.Italic : 0);
                style |= ((format.dwEffects & CharFormatEffect.Underline) > 0 ? FontStyle.Underline : 0);
                style |= ((format.dwEffects & CharFormatEffect.Strikeout) > 0 ? FontStyle.Strikeout : 0);
                // The height goes from twips to points through DeviceIndependentUnit; 240 twips
                // gives a 12-point font. The quality, mapping mode and precision arguments are
                // fixed, so they do not reflect the selection.
                return new GdiFont(
                    format.szFaceName, 
                    (float)DeviceIndependentUnit.Convert(format.yHeight).FromTwips().ToPoints(), 
                    style, 
                    1, 
                    FontQuality.ClearTypeNatural,
                    MapMode.Text,
                    FontPrecision.TrueType);
            }
            set
            {
                var format = new CHARFORMAT();
                format.cbSize = Marshal.SizeOf(format);
                // All four style bits are in the mask, so any style missing from value.Style is
                // cleared on the selection rather than left alone.
                format.dwMask |= CharFormatMask.Bold | CharFormatMask.Italic | CharFormatMask.Underline | CharFormatMask.Strikeout | CharFormatMask.Face | CharFormatMask.Size;
                format.szFaceName = value.Name;
                // Points go back to twips for yHeight; a 12-point font is sent as 240.
                format.yHeight = (int)DeviceIndependentUnit.Convert(value.SizeInPoints).FromPoints().ToTwips();
                format.dwEffects |= (value.Style & FontStyle.Bold) > 0 ? CharFormatEffect.Bold : 0;
                format.dwEffects |= (value.Style & FontStyle.Italic) > 0 ? CharFormatEffect.Italic : 0;
                format.dwEffects |= (value.Style & FontStyle.Underline) > 0 ? CharFormatEffect.Underline : 0;
                format.dwEffects |= (value.Style & FontStyle.Strikeout) > 0 ? CharFormatEffect.Strikeout : 0;
                SetCharFormat(ref format);
            }
        }

        [ComponentModel.Browsable(false)]
        [ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden)]
        public NumberingFormat SelectionNumberingFormat
        {
            get
            {
                var paraFormat = new PARAFORMAT2();
                // Every PARAFORMAT2 read in this class sizes rgxTabs to 32 entries before the
                // message fills the struct.
                paraFormat.rgxTabs = new int[32];
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETPARAFORMAT, (IntPtr) 0, paraFormat);
                return new NumberingFormat(paraFormat);
            }
            set
            {
                var paraFormat = new PARAFORMAT2();
                paraFormat.dwMask = ParaFormatMask.Offset | ParaFormatMask.Numbering |
                                    ParaFormatMask.NumberingStyle | ParaFormatMask.NumberingTab | ParaFormatMask.NumberingStart;
                paraFormat.wNumbering = (short)value.Numbering;
                // NFC.NEW_NUMBERS is ORed into the numbering style passed in value.
                paraFormat.wNumberingStyle = (short) ((int) value.NumberingStyle | NFC.NEW_NUMBERS);
                // Every assignment of this property restarts the count at 1. To begin at another
                // number, set SelectionNumberingStart afterwards.
                paraFormat.wNumberingStart = 1;
                // The numbering tab is the width of one "X" in twips. The hanging offset is that
                // tab plus the rendered width of a sample label, scaled to twips the same way. For
                // example, a tab of 8 px gives 160, plus a label width of 12 gives a dxOffset of 400.
                int hangingOffset = GetNumberingTab(value.Numbering);
                // The tab alone, without the label width, goes into wNumberingTab. The sum
                // computed below goes only into dxOffset.
                paraFormat.wNumberingTab = (short) hangingOffset;
                int labelWidth = GetBulletIndent(value.Numbering);
                hangingOffset += labelWidth * 20;
                paraFormat.dxOffset = hangingOffset;
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_SETPARAFORMAT, (IntPtr) 0, paraFormat);
            }
        }

        [ComponentModel.Browsable(false)]
        [ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden)]
        public int[] CustomTabStops
        {
            get
            {
                var paraFormat = new PARAFORMAT2();
                paraFormat.rgxTabs = new int[32];
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETPARAFORMAT, (IntPtr) 0, paraFormat);

                // The filled PARAFORMAT2 is handed to RichTextTabStopCalculator, which turns it
                // into the returned array.
                return RichTextTabStopCalculator.CalculateTabStops(paraFormat);
            }
        }

        [ComponentModel.Browsable(false)]
        [ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden)]
        public short SelectionNumberingStart
        {
            get
            {
                var paraFormat = new PARAFORMAT2();
                paraFormat.rgxTabs = new int[32];
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETPARAFORMAT, (IntPtr) 0, paraFormat);

                return paraFormat.wNumberingStart;
            }
            set
            {
                var paraFormat = new PARAFORMAT2();
                // Only the NumberingStart bit is set, so the numbering type, style and offsets of
                // the paragraph are kept.
                paraFormat.dwMask = ParaFormatMask.NumberingStart;
                paraFormat.wNumberingStart = value;
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_SETPARAFORMAT, (IntPtr) 0, paraFormat);
            }
        }

        /// <summary>
        /// Returns 0 for Numbering.None without querying the control. Otherwise it measures one "X"
        /// in the selection's face at its point size, then multiplies the pixel width by 20.
        /// </summary>
        private int GetNumberingTab(Numbering numbering)
        {
            var format = new CHARFORMAT();
            var width = 0;

            if (numbering != Numbering.None)
            {
                format.cbSize = Marshal.SizeOf(format);
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETCHARFORMAT, (IntPtr) SCF.SELECTION, ref format);

                // The twips height becomes points the same way as in SelectionFontSize. The font
                // is disposed as soon as the measurement is done.
                using (var font = Fonts.CreateDefaultFont(format.szFaceName, format.yHeight / 1440f * 72f, FontStyle.Regular, 1))
                {
                    var sample = "X";
                    width = (int)Math.Round(font.MeasureString(sample, Zaldaren.Runtime.InteropServices.DrawTextFlags.SingleLine).Width);
                }
            }
            return width*20;
        }

        /// <summary>
        /// Unlike GetNumberingTab, this method queries the character format even for
        /// Numbering.None, yet still returns 0 in that case.
        /// </summary>
        private int GetBulletIndent(Numbering numbering)
        {
            CHARFORMAT format = new CHARFORMAT();
            format.cbSize = Marshal.SizeOf(format);
            user32.SendMessage(new HandleRef(this, Handle), Zaldaren.Runtime.InteropServices.Messages.EM_GETCHARFORMAT, (IntPtr)SCF.SELECTION, ref format);
            int width = 0;
            if (numbering != Numbering.None)
            {
                // Each sample string roughly matches the widest label its numbering style is
                // likely to draw. The result is returned as an unscaled pixel width; the caller
                // scales it by 20 and adds it to the tab value.
                string sample = string.Empty;
                switch (numbering)
                {
                    case Numbering.Bullet:
                        sample = "X";
                        break;
                    case Numbering.Arabic:
                        sample = "0)";
                        break;
                    case Numbering.Uppercase:
                    case Numbering.Lowercase:
                        sample = "W";
                        break;
                    case Numbering.LowercaseRoman:
                        sample = "iii)";
                        break;
                    case Numbering.UppercaseRoman:
                        sample = "III)";
                        break;
                    default:
                        sample = "X";
                        break;
                }
                // The sample is measured on one line in the selection's face, always in the
                // regular style. The width is rounded to whole pixels, so for example 11.6 becomes
                // 12.
                using (GdiFont font = Fonts.CreateDefaultFont(format.szFaceName, format.yHeight / 1440f * 72f, System.Drawing.FontStyle.Regular, 1))
                {
                    width = (int)Math.Round(font.MeasureString(sample, Zaldaren.Runtime.InteropServices.DrawTextFlags.SingleLine).Width);
                }
            }
            return width;
        }

        [ComponentModel.Browsable(false)]
        [ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden)]
        public bool SelectionAllCaps
        {
            get
            {
                var format = new CHARFORMAT();
                format.cbSize = Marshal.SizeOf(format);
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETCHARFORMAT, (IntPtr)SCF.SELECTION, ref format);
                // Returns true both when all of the selection is caps and when the selection is
                // mixed, because a clear AllCaps mask bit also gives true.
                return (format.dwMask & CharFormatMask.AllCaps) == 0 || (format.dwEffects & CharFormatEffect.AllCaps) != 0;
            }
            set
            {
                var format = new CHARFORMAT();
                format.cbSize = Marshal.SizeOf(format);
                format.dwMask = CharFormatMask.AllCaps;
                // With value false, dwEffects stays 0 under the AllCaps mask, which clears caps on
                // the whole selection.
                if (value)
                    format.dwEffects = CharFormatEffect.AllCaps;
                SetCharFormat(ref format);
            }
        }

        [ComponentModel.Browsable(false)]
        [ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden)]
        public Color SelectionHighlightColor
        {
            get
            {
                var format = new CHARFORMAT();
                format.cbSize = Marshal.SizeOf(format);
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETCHARFORMAT, (IntPtr)SCF.SELECTION, ref format);
                // The AutoBackColor effect bit means the automatic background. That case reads
                // as Color.Empty, as does a selection with mixed backgrounds.
                return ((format.dwMask & CharFormatMask.BackColor) != 0) && ((format.dwEffects & CharFormatEffect.AutoBackColor) == 0)
                    ? ColorTranslator.FromWin32(format.crBackColor) : Color.Empty;
            }
            set
            {
                var format = new CHARFORMAT();
                format.cbSize = Marshal.SizeOf(format);
                format.dwMask = CharFormatMask.BackColor;
                // An empty colour turns on the automatic background, so reading the property back
                // gives Color.Empty again. Any other colour leaves AutoBackColor clear, which
                // turns the automatic background off.
                if (value.IsEmpty)
                    format.dwEffects = CharFormatEffect.AutoBackColor;
                else
                    format.crBackColor = (int) ColorTranslator.ToWin32(value);
                SetCharFormat(ref format);
            }
        }

        [ComponentModel.Browsable(false)]
        [ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden)]
        public int SelectionSpacingBefore
        {
            get
            {
                var paraFormat = new PARAFORMAT2();
                paraFormat.rgxTabs = new int[32];
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETPARAFORMAT, (IntPtr) 0, paraFormat);

                // A clear SpaceBefore bit, as on a mixed selection, reads as 0.
                if ((paraFormat.dwMask & ParaFormatMask.SpaceBefore) == 0)
                    return 0;

                return paraFormat.dySpaceBefore;
            }
            set
            {
                // The value is sent as given, in the same units the getter returns; no pixel or
                // point conversion happens here.
                var paraFormat = new PARAFORMAT2
                                 {
                                     dwMask = ParaFormatMask.SpaceBefore,
                                     dySpaceBefore = value
                                 };
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_SETPARAFORMAT, (IntPtr) 0, paraFormat);
            }
        }

        [ComponentModel.Browsable(false)]
        [ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden)]
        public int SelectionSpacingAfter
        {
            get
            {
                var paraFormat = new PARAFORMAT2();
                paraFormat.rgxTabs = new int[32];
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETPARAFORMAT, (IntPtr) 0, paraFormat);

                // Works like SelectionSpacingBefore: a mixed or unset SpaceAfter reads as 0.
                if ((paraFormat.dwMask & ParaFormatMask.SpaceAfter) == 0)
                    return 0;

                return paraFormat.dySpaceAfter;
            }
            set
            {
                var paraFormat = new PARAFORMAT2
                                 {
                                     dwMask = ParaFormatMask.SpaceAfter,
                                     dySpaceAfter = value
                                 };
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_SETPARAFORMAT, (IntPtr) 0, paraFormat);
            }
        }

        [ComponentModel.Browsable(false)]
        [ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden)]
        private int SelectionLineSpacing
        {
            get
            {
                var paraFormat = new PARAFORMAT2();
                paraFormat.rgxTabs = new int[32];
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETPARAFORMAT, (IntPtr) 0, paraFormat);

                // Both an unset LineSpacing bit and a zero dyLineSpacing fall back to 20.
                if ((paraFormat.dwMask & ParaFormatMask.LineSpacing) == 0)
                    return 20;
                if (paraFormat.dyLineSpacing != 0)
                    return paraFormat.dyLineSpacing;
                return 20;
            }
            set
            {
                var paraFormat = new PARAFORMAT2
                                 {
                                     dwMask = ParaFormatMask.LineSpacing,
                                     bLineSpacingRule = 5,
                                     dyLineSpacing = value
                                 };
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_SETPARAFORMAT, (IntPtr) 0, paraFormat);
            }
        }

        [ComponentModel.Browsable(false)]
        [ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden)]
        public LineSpacingRule SelectionLineSpacingRule
        {
            get
            {
                var paraFormat = new PARAFORMAT2();
                paraFormat.rgxTabs = new int[32];
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETPARAFORMAT, (IntPtr) 0, paraFormat);

                // A mixed or unset LineSpacing bit reads as Multiple.
                if ((paraFormat.dwMask & ParaFormatMask.LineSpacing) == 0)
                    return LineSpacingRule.Multiple;
                return (LineSpacingRule) paraFormat.bLineSpacingRule;
            }
            set
            {
                var paraFormat = new PARAFORMAT2
                                 {
                                     dwMask = ParaFormatMask.LineSpacing,
                                     bLineSpacingRule = (byte) value,
                                     dyLineSpacing = SelectionLineSpacing
                                 };
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_SETPARAFORMAT, (IntPtr) 0, paraFormat);
            }
        }

        public FlowDirection? SelectionRightToLeft
        {
            get
            {
                var paraFormat = new PARAFORMAT2();
                paraFormat.rgxTabs = new int[32];
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETPARAFORMAT, (IntPtr) 0, paraFormat);

                // LeftToRight is returned both for a mixed selection and when the RTL bit is off.
                // No shown path returns null.
                return (paraFormat.dwMask & ParaFormatMask.RtlPara) > 0 && (paraFormat.wEffects & (short) ParaFormatEffect.RightToLeft) > 0 ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            }
        }

        /// <summary>
        /// Returns Indeterminate when the control reports the attribute as mixed across the
        /// selection, and False or True otherwise.
        /// </summary>
        public BoolState GetSelectionEffect(CharFormatEffect effect)
        {
            var format = new CHARFORMAT();
            format.cbSize = Marshal.SizeOf(format);
            user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETCHARFORMAT, (IntPtr) SCF.SELECTION, ref format);

            // A double underline reports as False for Underline, so only a plain underline counts
            // as True.
            if (effect == CharFormatEffect.Underline && (format.dwMask & CharFormatMask.UnderlineType) > 0 &&
                format.bAnimation == CFU.UNDERLINEDOUBLE)
                return BoolState.False;

            // For most effects the effect bit is reused as the mask bit. Subscript and Superscript
            // both check both mask bits, because they share one position setting.
            var mask = (CharFormatMask) effect;
            if (effect == CharFormatEffect.Subscript)
                mask = CharFormatMask.Subscript | CharFormatMask.Superscript;
            else if (effect == CharFormatEffect.Superscript)
                mask = CharFormatMask.Subscript | CharFormatMask.Superscript;

            if ((format.dwMask & mask) <= 0)
                return BoolState.Indeterminate;
            if ((format.dwEffects & effect) <= 0)
                return BoolState.False;
            return BoolState.True;
        }

        public void SetSelectionLineHeight(float pxBefore, float pxAfter, LineSpacingRule rule, float pxLineHeight)
        {
            // The named presets become Multiple with 20, 30 or 40. The second switch stores a
            // Multiple value raw, so a preset never goes through the pixel-to-twips conversion.
            switch (rule)
            {
                case LineSpacingRule.Single:
                    rule = LineSpacingRule.Multiple;
                    pxLineHeight = 20;
                    break;
                case LineSpacingRule.SinglePt5:
                    rule = LineSpacingRule.Multiple;
                    pxLineHeight = 30;
                    break;
                case LineSpacingRule.Double:
                    rule = LineSpacingRule.Multiple;
                    pxLineHeight = 40;
                    break;
            }
            var paraFormat = new PARAFORMAT2();
            paraFormat.dwMask =
                (ParaFormatMask.SpaceBefore | ParaFormatMask.SpaceAfter | ParaFormatMask.LineSpacing);
            // Space before and after are given in pixels and converted to twips. All three mask
            // bits are set, so spacing before, spacing after and line spacing are always set
            // together.
            paraFormat.dySpaceBefore = (int)DeviceIndependentUnit.Convert(pxBefore).FromPixels().ToTwips();
            paraFormat.dySpaceAfter = (int)DeviceIndependentUnit.Convert(pxAfter).FromPixels().ToTwips();
            paraFormat.bLineSpacingRule = (byte) rule;
            switch (rule)
            {
                case LineSpacingRule.AtLeast:
                case LineSpacingRule.Exactly:
                    // AtLeast and Exactly take a pixel height, converted to twips. Any other rule
                    // leaves dyLineSpacing at 0.
                    paraFormat.dyLineSpacing = (int)DeviceIndependentUnit.Convert(pxLineHeight).FromPixels().ToTwips();
                    break;
                case LineSpacingRule.Multiple:
                    paraFormat.dyLineSpacing = (int)pxLineHeight;
                    break;
            }
            user32.SendMessage(new HandleRef(this, Handle), Messages.EM_SETPARAFORMAT, (IntPtr) 0, paraFormat);
        }

        public void SetSelectionEffect(CharFormatEffect effect, bool value)
        {
            SetEffect(effect, value, false);
        }

        /// <summary>
        /// The defaultOnly argument is not read; SetSelectionEffect passes false.
        /// </summary>
        private void SetEffect(CharFormatEffect effect, bool value, bool defaultOnly)
        {
            var format = new CHARFORMAT();
            format.cbSize = Marshal.SizeOf(format);
            var mask = (CharFormatMask) effect;
            switch (effect)
            {
                // Hidden is mapped to its mask bit explicitly, not through the cast above.
                case CharFormatEffect.Hidden:
                    mask = CharFormatMask.Hidden;
                    break;
                // Both position bits go into the mask for Subscript and Superscript. Turning one
                // on therefore clears the other, and turning either off clears both.
                case CharFormatEffect.Subscript:
                    mask = CharFormatMask.Subscript | CharFormatMask.Superscript;
                    break;
                case CharFormatEffect.Superscript:
                    mask = CharFormatMask.Subscript | CharFormatMask.Superscript;
                    break;
            }
            format.dwMask = mask;
            // The mask names the attribute and dwEffects gives its new state, so false sends 0 to
            // clear the bit across the selection.
            if (value)
                format.dwEffects = effect;
            else
                format.dwEffects = 0;
            SetCharFormat(ref format);
        }

        private void SetCharFormat(ref CHARFORMAT cf)
        {
            // SCF.SELECTION applies the format only to the current selection; the control's
            // default format is left unchanged.
            user32.SendMessage(new HandleRef(this, Handle), Messages.EM_SETCHARFORMAT, (IntPtr) SCF.SELECTION, ref cf);
        }

        public void SetParaFormat(ref PARAFORMAT2 pf)
        {
            user32.SendMessage(new HandleRef(this, Handle), Messages.EM_SETPARAFORMAT, (IntPtr) 0, pf);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                // The library has to be loaded before the window is created, or the RichEdit20W
                // class would not be registered. The check makes the load happen only once.
                if (moduleHandle == IntPtr.Zero)
                {
                    moduleHandle = kernel32.LoadLibrary(WindowsEditorDllFile);
                    // If the load fails, the Win32 error code is wrapped in a Win32Exception, and
                    // the handle stays zero so the load is retried on the next read.
                    if (moduleHandle == IntPtr.Zero)
                        throw new ComponentModel.Win32Exception(Marshal.GetLastWin32Error(),
                                                              "Could not load " + WindowsEditorDllFile + ".");
                }
                // This is set on every read, because base.CreateParams returns the base class name
                // each time.
                cp.ClassName = WindowsEditor;
                return cp;
            }
        }

    }
}
