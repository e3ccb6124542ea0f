/*
 * Reads and writes the paragraph and character formatting of the current selection in a rich edit
 * control. It does this by filling PARAFORMAT2 or CHARFORMAT structures and exchanging them with
 * the control's window through SendMessage. Getters ask the control for the selection's format and
 * check the returned mask, since a cleared bit means the selection mixes values; they then fall
 * back to a fixed default, Color.Empty or Indeterminate. Most setters send a structure whose mask
 * names only the fields being changed, then call NotifyFormattingChanged. Numbering setup measures
 * sample marker text in the selection's font through GetNumberingTab and GetBulletIndent to size
 * the tab and the hanging offset.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Runtime.InteropServices;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Zaldaren.Drawing.Text;
using Zaldaren.Enums;
using Zaldaren.Windows.Forms.Properties;
using TextAlign = Zaldaren.Enums.TextAlign;
using static Zaldaren.Runtime.InteropServices.user32;
using static Zaldaren.Runtime.InteropServices.Constants;
using POINT = Zaldaren.Runtime.InteropServices.POINT;
using Zaldaren.Text;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Color = System.Drawing.Color;
using WinFormsRtbBase = System.Windows.Forms.RichTextBox;

namespace Zaldaren.Windows.Forms.Spelling
{
    public partial class RichTextBoxEx : WinFormsRtbBase, IBlock
    {
        /// <summary>
        /// Exposes the selection's list numbering as a NumberingFormat, built from a PARAFORMAT2
        /// when read and turned back into one when written; it is hidden from the property grid and
        /// from designer serialization.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public NumberingFormat SelectionNumberingFormat
        {
            get
            {
                PARAFORMAT2 fmt = new PARAFORMAT2();
                // The tab array is allocated to its full MAX_TAB_STOPS length before the structure
                // is marshalled to the control, as every PARAFORMAT2 read in this class does.
                fmt.rgxTabs = new int[MAX_TAB_STOPS];
                var lr = SendMessage(new HandleRef(this, Handle), Messages.EM_GETPARAFORMAT, IntPtr.Zero, fmt);
                return new NumberingFormat(fmt);
            }
            set
            {
                PARAFORMAT2 fmt = new PARAFORMAT2();
                // The mask names numbering kind, style, start, tab and offset, so the control
                // changes only these paragraph fields and leaves alignment, spacing and the rest
                // as they were.
                fmt.dwMask = ParaFormatMask.PFM_NUMBERING |
                    ParaFormatMask.PFM_NUMBERINGSTYLE |
                    ParaFormatMask.PFM_NUMBERINGSTART |
                    ParaFormatMask.PFM_NUMBERINGTAB |
                    ParaFormatMask.PFM_OFFSET;
                // The tab is the width of a capital X in the selection's font times 20, or 0 when
                // the numbering is None.
                int tab = GetNumberingTab((Zaldaren.Text.Numbering)value.Numbering);
                fmt.wNumbering = (short)value.Numbering;
                // Setting the high bit of the style, the PARAFORMAT2 new-number flag, makes the
                // control number from wNumberingStart instead of continuing an earlier list, so
                // every list applied here restarts at 1.
                fmt.wNumberingStyle = (short)((int)value.NumberingStyle | 0x8000);
                fmt.wNumberingStart = 1;
                fmt.wNumberingTab = (short)tab;
                // The hanging offset is the numbering tab plus the width of a sample marker for
                // this numbering kind, scaled to twips; for example a tab of 140 twips and a
                // marker width of 12 gives an offset of 380.
                int indent = GetBulletIndent((Zaldaren.Text.Numbering)value.Numbering);
                tab += indent * 20;
                fmt.dxOffset = tab;
                SendMessage(new HandleRef(this, Handle), Messages.EM_SETPARAFORMAT, IntPtr.Zero, fmt);
                NotifyFormattingChanged(true);
            }
        }

        /// <summary>
        /// Start value of the selection's numbered list; the setter sends only PFM_NUMBERINGSTART,
        /// leaving kind, style, tab and offset alone.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public short SelectionNumberingStart
        {
            get
            {
                PARAFORMAT2 fmt = new PARAFORMAT2();
                fmt.rgxTabs = new int[MAX_TAB_STOPS];
                var lr = SendMessage(new HandleRef(this, Handle), Messages.EM_GETPARAFORMAT, IntPtr.Zero, fmt);
                return fmt.wNumberingStart;
            }
            set
            {
                PARAFORMAT2 fmt = new PARAFORMAT2();
                fmt.dwMask = ParaFormatMask.PFM_NUMBERINGSTART;
                fmt.wNumberingStart = (short)value;
                SendMessage(new HandleRef(this, Handle), Messages.EM_SETPARAFORMAT, IntPtr.Zero, fmt);
                NotifyFormattingChanged(true);
            }
        }

        /// <summary>
        /// Write-only: converts a pixel width to twips through DeviceIndependentUnit and makes it
        /// the numbering tab of the selected paragraphs.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectionBulletIndent
        {
            set
            {
                PARAFORMAT2 fmt = new PARAFORMAT2();
                fmt.dwMask = ParaFormatMask.PFM_NUMBERINGTAB |
                    ParaFormatMask.PFM_OFFSET;
                double twip = DeviceIndependentUnit.Convert(value).FromPixels().ToTwips();
                fmt.wNumberingTab = (short)twip;
                // Sent together with PFM_OFFSET, the zero removes the hanging offset that the
                // SelectionNumberingFormat setter computes from the marker width.
                fmt.dxOffset = 0;
                SendMessage(new HandleRef(this, Handle), Messages.EM_SETPARAFORMAT, IntPtr.Zero, fmt);
                NotifyFormattingChanged(true);
            }
        }

        /// <summary>
        /// Reads true only when the returned mask still covers PFM_RTLPARA, meaning every selected
        /// paragraph agrees, and the right-to-left effect bit is set; a mixed selection reads as
        /// false.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SelectionRightToLeft
        {
            get
            {
                PARAFORMAT2 fmt = new PARAFORMAT2();
                fmt.rgxTabs = new int[MAX_TAB_STOPS];
                var lr = SendMessage(new HandleRef(this, Handle), Messages.EM_GETPARAFORMAT, IntPtr.Zero, fmt);
                return ((fmt.dwMask & ParaFormatMask.PFM_RTLPARA) != 0) &
                    ((fmt.wEffects & (short)ParaFormatEffect.RightToLeft) > 0);
            }
            set
            {
                // Both branches send only the PFM_RTLPARA mask: the true branch sends the
                // right-to-left bit set, the false branch sends it clear, which makes the
                // paragraphs left-to-right.
                if (value)
                {
                    PARAFORMAT2 fmt = new PARAFORMAT2();
                    fmt.dwMask = ParaFormatMask.PFM_RTLPARA;
                    fmt.wEffects = (short)ParaFormatEffect.RightToLeft;
                    SendMessage(new HandleRef(this, Handle), Messages.EM_SETPARAFORMAT, IntPtr.Zero, fmt);
                    NotifyFormattingChanged(true);
                }
                else
                {
                    PARAFORMAT2 fmt = new PARAFORMAT2();
                    fmt.dwMask = ParaFormatMask.PFM_RTLPARA;
                    // wEffects starts at zero in a new structure, so clearing the bit leaves the
                    // whole field zero.
                    fmt.wEffects &= (short)~ParaFormatEffect.RightToLeft;
                    SendMessage(new HandleRef(this, Handle), Messages.EM_SETPARAFORMAT, IntPtr.Zero, fmt);
                    NotifyFormattingChanged(true);
                }
            }
        }

        /// <summary>
        /// Returns the width of a capital X in a regular font matching the selection's face name
        /// and height, multiplied by 20, the twips-per-point factor; for None no font is made and 0
        /// comes back.
        /// </summary>
        private int GetNumberingTab(Zaldaren.Text.Numbering numbering)
        {
            int ret = 0;
            if (numbering != Zaldaren.Text.Numbering.None)
            {
                CHARFORMAT fmt = new CHARFORMAT();
                fmt.cbSize = Marshal.SizeOf(fmt);

                // wParam 1 is SCF_SELECTION, which asks for the selection's character format
                // rather than the control's default format.
                SendMessage(new HandleRef(this, Handle), Messages.EM_GETCHARFORMAT, new IntPtr(1), ref fmt);
                // yHeight is in twips, so dividing by 1440 and multiplying by 72 gives points; for
                // example 240 twips give a 12 point font. The using block disposes the font once
                // it has been measured.
                using (var font = Zaldaren.Drawing.Text.Fonts.CreateDefaultFont(fmt.szFaceName, fmt.yHeight / 1440f * 72f, System.Drawing.FontStyle.Regular, 1))
                {
                    string s = "X";
                    ret = (int)Math.Round(((System.Drawing.SizeF)font.MeasureString(s, Zaldaren.Runtime.InteropServices.DrawTextFlags.DT_SINGLELINE)).Width);
                }
            }

            return ret * 20;
        }

        /// <summary>
        /// Measures a sample marker chosen by numbering kind in the selection's font and returns
        /// the rounded width unscaled, or 0 for None. The numbering setter multiplies the result by
        /// 20 before adding it to the tab, so it is kept apart from GetNumberingTab, which already
        /// returns scaled twips.
        /// </summary>
        public int GetBulletIndent(Zaldaren.Text.Numbering numbering)
        {
            CHARFORMAT fmt = new CHARFORMAT();
            fmt.cbSize = Marshal.SizeOf(fmt);
            SendMessage(new HandleRef(this, Handle), Messages.EM_GETCHARFORMAT, new IntPtr(1), ref fmt);
            int ret = 0;
            if (numbering != Zaldaren.Text.Numbering.None)
            {

                // Arabic and the Roman kinds are measured with a closing parenthesis, both letter
                // kinds with W, and Bullet and any kind without its own case with X.
                string s = string.Empty;
                switch (numbering)
                {
                    case Zaldaren.Text.Numbering.Bullet:
                        s = "X"; break;
                    case Zaldaren.Text.Numbering.Arabic:
                        s = "0)"; break;
                    case Zaldaren.Text.Numbering.Lowercase:
                    case Zaldaren.Text.Numbering.Uppercase:
                        s = "W"; break;
                    case Zaldaren.Text.Numbering.LowercaseRoman:
                        s = "iii)"; break;
                    case Zaldaren.Text.Numbering.UppercaseRoman:
                        s = "III)"; break;
                    default:
                        s = "X"; break;
                }

                using (var font = Zaldaren.Drawing.Text.Fonts.CreateDefaultFont(fmt.szFaceName, fmt.yHeight / 1440f * 72f, System.Drawing.FontStyle.Regular, 1))
                {
                    ret = (int)Math.Round(((System.Drawing.SizeF)font.MeasureString(s, Zaldaren.Runtime.InteropServices.DrawTextFlags.DT_SINGLELINE)).Width);
                }
            }

            return ret;
        }

        /// <summary>
        /// Background colour of the selected characters, or Color.Empty when the selection mixes
        /// background colours or uses the automatic background.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Drawing.Color SelectionHighlightColor
        {
            get
            {
                CHARFORMAT fmt = new CHARFORMAT();
                fmt.cbSize = Marshal.SizeOf(fmt);
                SendMessage(new HandleRef(this, Handle), Messages.EM_GETCHARFORMAT, new IntPtr(1), ref fmt);
                // The colour is read only when CFM_BACKCOLOR is set, so the selection agrees on
                // background, and CFE_AUTOBACKCOLOR is clear; otherwise crBackColor does not
                // describe the selection.
                if (((fmt.dwMask & CharFormatMask.CFM_BACKCOLOR) != 0) &
                    ((fmt.dwEffects & CharFormatEffect.CFE_AUTOBACKCOLOR) <= 0))
                {
                    return System.Drawing.ColorTranslator.FromWin32(fmt.crBackColor);
                }
                else
                    return System.Drawing.Color.Empty;
            }
            set
            {
                CHARFORMAT fmt = new CHARFORMAT();
                fmt.cbSize = Marshal.SizeOf(fmt);
                fmt.dwMask = CharFormatMask.CFM_BACKCOLOR;
                // Color.Empty maps to the automatic background flag rather than to a COLORREF, so
                // assigning it clears the highlight; a real colour leaves dwEffects zero, which
                // also clears the auto flag.
                if (value.IsEmpty)
                {
                    fmt.dwEffects = CharFormatEffect.CFE_AUTOBACKCOLOR;
                }
                else
                {
                    fmt.crBackColor = System.Drawing.ColorTranslator.ToWin32(value);
                }
                // The false argument is the same flag that SetEffect forwards as defaultOnly, so
                // this change goes to the selection.
                SetCharFormat(fmt, false);
            }

        }

        /// <summary>
        /// Text colour of the selected characters, following the same rules as
        /// SelectionHighlightColor but using CFM_COLOR, CFE_AUTOCOLOR and crTextColor.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Drawing.Color SelectionFontColor
        {
            get
            {
                CHARFORMAT fmt = new CHARFORMAT();
                fmt.cbSize = Marshal.SizeOf(fmt);

                SendMessage(new HandleRef(this, Handle), Messages.EM_GETCHARFORMAT, new IntPtr(1), ref fmt);
                if (((fmt.dwMask & CharFormatMask.CFM_COLOR) != 0) &
                    ((fmt.dwEffects & CharFormatEffect.CFE_AUTOCOLOR) <= 0))
                {
                    return System.Drawing.ColorTranslator.FromWin32(fmt.crTextColor);
                }
                else
                    return System.Drawing.Color.Empty;
            }
            set
            {
                CHARFORMAT fmt = new CHARFORMAT();
                fmt.cbSize = Marshal.SizeOf(fmt);
                fmt.dwMask = CharFormatMask.CFM_COLOR;
                // Empty selects the automatic text colour; any other colour is sent as a COLORREF
                // with the auto flag clear.
                if (value.IsEmpty)
                {
                    fmt.dwEffects = CharFormatEffect.CFE_AUTOCOLOR;
                }
                else
                {
                    fmt.crTextColor = System.Drawing.ColorTranslator.ToWin32(value);
                }
                SetCharFormat(fmt, false);
            }
        }

        /// <summary>
        /// True only when the whole selection agrees on colour and that colour is the automatic
        /// text colour.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SelectionAutoColor
        {
            get
            {
                CHARFORMAT fmt = GetCharFormat();
                return (((fmt.dwMask & CharFormatMask.CFM_COLOR) != 0) &
                    ((fmt.dwEffects & CharFormatEffect.CFE_AUTOCOLOR) != 0));
            }
            set
            {
                // Starts from the current format, but the mask is then narrowed to CFM_COLOR, so
                // only crTextColor and the auto-colour flag from that read are applied; any other
                // effect bits copied along are ignored.
                CHARFORMAT fmt = GetCharFormat();
                fmt.dwMask = CharFormatMask.CFM_COLOR;
                if (value)
                    fmt.dwEffects |= CharFormatEffect.CFE_AUTOCOLOR;
                else
                    fmt.dwEffects &= ~CharFormatEffect.CFE_AUTOCOLOR;
                SetCharFormat(fmt, false);
            }
        }

        /// <summary>
        /// Space above the selected paragraphs in twips, the unit of dySpaceBefore; reads 0 when
        /// the selection mixes values. The setter passes the number straight through, unlike
        /// SetSelectionLineHeight, which takes pixels.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectionSpacingBefore
        {
            get
            {
                PARAFORMAT2 fmt = new PARAFORMAT2();
                fmt.rgxTabs = new int[MAX_TAB_STOPS];
                var lr = SendMessage(new HandleRef(this, Handle), Messages.EM_GETPARAFORMAT, IntPtr.Zero, fmt);
                if (0 == (fmt.dwMask & ParaFormatMask.PFM_SPACEBEFORE))
                    return 0;
                return fmt.dySpaceBefore;
            }
            set
            {
                PARAFORMAT2 fmt = new PARAFORMAT2();
                fmt.dwMask = ParaFormatMask.PFM_SPACEBEFORE;
                fmt.dySpaceBefore = value;
                SendMessage(new HandleRef(this, Handle), Messages.EM_SETPARAFORMAT, IntPtr.Zero, fmt);
            }
        }

        /// <summary>
        /// Same rules as SelectionSpacingBefore, for the space below the selected paragraphs.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectionSpacingAfter
        {
            get
            {
                PARAFORMAT2 fmt = new PARAFORMAT2();
                fmt.rgxTabs = new int[MAX_TAB_STOPS];
                var lr = SendMessage(new HandleRef(this, Handle), Messages.EM_GETPARAFORMAT, IntPtr.Zero, fmt);
                if (0 == (fmt.dwMask & ParaFormatMask.PFM_SPACEAFTER))
                    return 0;
                return fmt.dySpaceAfter;
            }
            set
            {
                PARAFORMAT2 fmt = new PARAFORMAT2();
                fmt.dwMask = ParaFormatMask.PFM_SPACEAFTER;
                fmt.dySpaceAfter = value;
                SendMessage(new HandleRef(this, Handle), Messages.EM_SETPARAFORMAT, IntPtr.Zero, fmt);
            }
        }

        /// <summary>
        /// Reads dyLineSpacing, or 20 when the selection mixes spacing or the field is zero. Under
        /// the Multiple rule the value counts twentieths of a line, so 20 is single spacing. The
        /// setter always switches the rule to Multiple, so 30 gives one and a half lines and 40
        /// gives double.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectionLineSpacing
        {
            get
            {
                PARAFORMAT2 fmt = new PARAFORMAT2();
                fmt.rgxTabs = new int[MAX_TAB_STOPS];
                var lr = SendMessage(new HandleRef(this, Handle), Messages.EM_GETPARAFORMAT, IntPtr.Zero, fmt);
                if (0 == (fmt.dwMask & ParaFormatMask.PFM_LINESPACING))
                    return 20;
                if(fmt.dyLineSpacing != 0)
                {
                    return fmt.dyLineSpacing;
                }

                return 20;
            }
            set
            {
                PARAFORMAT2 fmt = new PARAFORMAT2();
                fmt.dwMask = ParaFormatMask.PFM_LINESPACING;
                fmt.bLineSpacingRule = (byte)LineSpacingRule.Multiple;
                fmt.dyLineSpacing = value;
                SendMessage(new HandleRef(this, Handle), Messages.EM_SETPARAFORMAT, IntPtr.Zero, fmt);
            }
        }

        /// <summary>
        /// Rule that decides how dyLineSpacing is read; mixed selections report Multiple.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public LineSpacingRule SelectionLineSpacingRule
        {
            get
            {
                PARAFORMAT2 fmt = new PARAFORMAT2();
                fmt.rgxTabs = new int[MAX_TAB_STOPS];
                var lr = SendMessage(new HandleRef(this, Handle), Messages.EM_GETPARAFORMAT, IntPtr.Zero, fmt);
                if (0 == (fmt.dwMask & ParaFormatMask.PFM_LINESPACING))
                    return LineSpacingRule.Multiple;
                return (LineSpacingRule)fmt.bLineSpacingRule;
            }
            set
            {
                PARAFORMAT2 fmt = new PARAFORMAT2();
                fmt.dwMask = ParaFormatMask.PFM_LINESPACING;
                fmt.bLineSpacingRule = (byte)value;
                // PFM_LINESPACING covers both the rule and the amount, so the current amount is
                // resent with the new rule. The same number is then read under the new rule: 20
                // under Exactly means 20 twips, not single spacing.
                fmt.dyLineSpacing = SelectionLineSpacing;
                SendMessage(new HandleRef(this, Handle), Messages.EM_SETPARAFORMAT, IntPtr.Zero, fmt);
            }
        }

        /// <summary>
        /// Answers True, False or Indeterminate for one character effect over the current
        /// selection, from a single EM_GETCHARFORMAT read.
        /// </summary>
        public BoolState GetSelectionEffect(CharFormatEffect effect)
        {
            CHARFORMAT fmt = new CHARFORMAT();
            fmt.cbSize = Marshal.SizeOf(fmt);
            SendMessage(new HandleRef(this, Handle), Messages.EM_GETCHARFORMAT, new IntPtr(1), ref fmt);
            // An underline query also answers True when the selection reports animation value 1,
            // even if the underline bit itself is clear.
            if((effect == CharFormatEffect.CFE_UNDERLINE)
                && ((fmt.dwMask & CharFormatMask.CFM_ANIMATION) > 0)
                && (fmt.bAnimation == 1))
            {
                return BoolState.True;
            }

            // The mask bit is the effect bit cast across, except for subscript and superscript,
            // which use their own mask constants.
            CharFormatMask mask = (CharFormatMask)effect;
            if (effect == CharFormatEffect.CFE_SUBSCRIPT)
            {
                mask = CharFormatMask.CFM_SUBSCRIPT;
            }
            else if (effect == CharFormatEffect.CFE_SUPERSCRIPT)
            {
                mask = CharFormatMask.CFM_SUPERSCRIPT;
            }
            // A cleared mask bit means the selection is not uniform for this effect, so the result
            // is Indeterminate rather than False.
            if ((fmt.dwMask & mask) <= 0)
            {
                return BoolState.Indeterminate;
            }
            if ((fmt.dwEffects & effect) <= 0)
            {
                return BoolState.False;
            }
            return BoolState.True;
        }

        /// <summary>
        /// Sets space before, space after and line spacing of the selected paragraphs in one
        /// message; pixel arguments are converted to twips through DeviceIndependentUnit.
        /// </summary>
        public void SetSelectionLineHeight(float pxBefore, float pxAfter, LineSpacingRule rule, float pxLineHeight)
        {
            // Single, SinglePt5 and Double become the Multiple rule with 20, 30 or 40 twentieths
            // of a line, so the pxLineHeight argument is ignored for these rules.
            if (rule == LineSpacingRule.Single)
            {
                rule = LineSpacingRule.Multiple;
                pxLineHeight = 20;
            }
            else if (rule == LineSpacingRule.SinglePt5)
            {
                rule = LineSpacingRule.Multiple;
                pxLineHeight = 30;
            }
            else if (rule == LineSpacingRule.Double)
            {
                rule = LineSpacingRule.Multiple;
                pxLineHeight = 40;
            }

            PARAFORMAT2 fmt = new PARAFORMAT2();
            fmt.dwMask = ParaFormatMask.PFM_SPACEBEFORE |
                ParaFormatMask.PFM_SPACEAFTER |
                ParaFormatMask.PFM_LINESPACING;
            fmt.dySpaceBefore = (int)DeviceIndependentUnit.Convert(pxBefore).FromPixels().ToTwips();
            fmt.dySpaceAfter = (int)DeviceIndependentUnit.Convert(pxAfter).FromPixels().ToTwips();
            fmt.bLineSpacingRule = (byte)rule;
            // Under AtLeast and Exactly the height is converted from pixels to twips. Under
            // Multiple it is taken as twentieths of a line, so 25 means one and a quarter lines.
            // Any other rule leaves dyLineSpacing at 0.
            switch (rule)
            {
                case LineSpacingRule.AtLeast:
                case LineSpacingRule.Exactly:
                    fmt.dyLineSpacing = (int)DeviceIndependentUnit.Convert(pxLineHeight).FromPixels().ToTwips();
                    break;


                case LineSpacingRule.Multiple:
                    fmt.dyLineSpacing = (int)pxLineHeight;
                    break;
            }
            SendMessage(new HandleRef(this, Handle), Messages.EM_SETPARAFORMAT, IntPtr.Zero, fmt);
            NotifyFormattingChanged(true);
        }

        /// <summary>
        /// Applies the effect to the current selection; SetDefaultEffect makes the same call with
        /// the default-only flag set.
        /// </summary>
        public virtual void SetSelectionEffect(CharFormatEffect effect, bool value)
        {
            SetEffect(effect, value, false);
        }

        public virtual void SetDefaultEffect(CharFormatEffect effect, bool value)
        {
            SetEffect(effect, value, true);
        }

        /// <summary>
        /// Builds a CHARFORMAT whose mask covers only the requested effect and whose effect bits
        /// hold either that effect or zero, then applies it through SetCharFormat.
        /// </summary>
        public virtual void SetEffect(CharFormatEffect effect, bool value, bool defaultOnly)
        {
            // Underline is first set through SelectionUnderlined and then still sent as a plain
            // effect below.
            if (effect == CharFormatEffect.CFE_UNDERLINE)
            {
                SelectionUnderlined = value;
            }
            CHARFORMAT fmt = new CHARFORMAT();
            fmt.cbSize = Marshal.SizeOf(fmt);
            CharFormatMask mask = (CharFormatMask)effect;
            if (effect == CharFormatEffect.CFE_SUBSCRIPT)
            {
                mask = CharFormatMask.CFM_SUBSCRIPT;
            }
            else if (effect == CharFormatEffect.CFE_SUPERSCRIPT)
            {
                mask = CharFormatMask.CFM_SUPERSCRIPT;
            }
            fmt.dwMask = mask;
            if (value)
            {
                // Sending the mask bit with a zero effect bit turns the effect off; every other
                // effect is untouched because its mask bit is clear.
                fmt.dwEffects = effect;
            }
            else
            {
                fmt.dwEffects = 0;
            }
            SetCharFormat(fmt, defaultOnly);
        }

        /// <summary>
        /// Left is reported when the selection mixes alignments. The setter goes through the
        /// virtual SetSelectionTextAlignmentCore, so subclasses can change how alignment is
        /// applied.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual TextAlign SelectionTextAlignment
        {
            get
            {
                PARAFORMAT2 fmt = new PARAFORMAT2();
                fmt.rgxTabs = new int[MAX_TAB_STOPS];
                var lr = SendMessage(new HandleRef(this, Handle), Messages.EM_GETPARAFORMAT, IntPtr.Zero, fmt);
                if (0 == (fmt.dwMask & ParaFormatMask.PFM_ALIGNMENT))
                    return TextAlign.Left;
                return (TextAlign)fmt.wAlignment;
            }
            set
            {
                SetSelectionTextAlignmentCore(value);
            }
        }

        /// <summary>
        /// The numeric TextAlign value is sent unchanged as wAlignment, and listeners are notified
        /// after the control applies it.
        /// </summary>
        protected virtual void SetSelectionTextAlignmentCore(TextAlign align)
        {
            PARAFORMAT2 fmt = new PARAFORMAT2();
            fmt.dwMask = ParaFormatMask.PFM_ALIGNMENT;
            fmt.wAlignment = (short)align;
            SendMessage(new HandleRef(this, Handle), Messages.EM_SETPARAFORMAT, IntPtr.Zero, fmt);
            NotifyFormattingChanged(true);
        }

        /// <summary>
        /// Selects the whole text with the 0 to -1 range, where -1 runs to the end, and aligns
        /// every paragraph. The finally block ends the update even if a call throws, and the whole
        /// text stays selected afterwards.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        /// <remarks>
        /// Improved to make alignment take effect immediately
        /// in richtextboxes with content already loaded.
        /// </remarks>
        public void AlignAll(TextAlign align)
        {
            BeginUpdate();
            try
            {
                SetSelection(new CHARRANGE(0, -1));
                PARAFORMAT2 fmt = new PARAFORMAT2();
                fmt.dwMask = ParaFormatMask.PFM_ALIGNMENT;
                fmt.wAlignment = (short)align;
                SendMessage(new HandleRef(this, Handle), Messages.EM_SETPARAFORMAT, IntPtr.Zero, fmt);
            }
            finally
            {
                EndUpdate();
            }
            NotifyFormattingChanged(true);
        }

        /// <summary>
        /// Reads the selection's character format, masks its sStyle field and writes the result
        /// back with only CFM_STYLE in the mask, using SCF_SELECTION so that only the selected
        /// characters change.
        /// </summary>
        public void HideSelectedText()
        {
            CHARFORMAT fmt = new CHARFORMAT();
            fmt.cbSize = Marshal.SizeOf(fmt);
            SendMessage(new HandleRef(this, Handle), Messages.EM_GETCHARFORMAT, new IntPtr(1), ref fmt);

            fmt.dwMask = CharFormatMask.CFM_STYLE;
            fmt.sStyle &= 256;

            SendMessage(new HandleRef(this, Handle), Messages.EM_SETCHARFORMAT, new IntPtr(SCF_SELECTION), ref fmt);
        }

        /// <summary>
        /// Zero-based index of the topmost visible line, taken directly from
        /// EM_GETFIRSTVISIBLELINE.
        /// </summary>
        [Browsable(false)]
        public int FirstVisibleLine
        {
            get
            {
                return (int)SendMessage(new HandleRef(this, Handle), Messages.EM_GETFIRSTVISIBLELINE, IntPtr.Zero, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Takes the bottom-right corner of the formatting rectangle from EM_GETRECT, finds the
        /// character nearest that point with EM_CHARFROMPOS, and turns that character index into a
        /// line index.
        /// </summary>
        [Browsable(false)]
        public int LastVisibleLine
        {
            get
            {
                RECT r = new RECT(0, 0, 0, 0);
                SendMessage(new HandleRef(this, Handle), Messages.EM_GETRECT, IntPtr.Zero, ref r);
                POINT p = new POINT(r.Right, r.Bottom);
                int l = (int)SendMessage(new HandleRef(this, Handle), Messages.EM_CHARFROMPOS, IntPtr.Zero, ref p);
                return GetLineFromCharIndex(l);
            }
        }

        /// <summary>
        /// Text from the start of the first visible line to the end of the last visible line,
        /// fetched with one EM_GETTEXTRANGE call.
        /// </summary>
        [Browsable(false)]
        public string VisibleText
        {
            get
            {
                int f = FirstVisibleLine;
                int l = LastVisibleLine;

                TEXTRANGE t = new TEXTRANGE();

                t.chrg = new CHARRANGE();
                t.chrg.cpMin = GetCharIndexFromLine(f);
                t.chrg.cpMax = GetCharIndexFromLine(l) + GetLineLength(l);
                // The buffer holds one more character than the range, for the terminating null the
                // control writes; for example a range from 100 to 250 gets a buffer of 151
                // characters.
                t.lpstrText = new string(' ', t.chrg.cpMax - t.chrg.cpMin + 1);

                SendMessage(new HandleRef(this, Handle), Messages.EM_GETTEXTRANGE, IntPtr.Zero, ref t);
                return t.lpstrText;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string RawRtf
        {
            get
            {
                return Rtf;
            }
        }

        /// <summary>
        /// Scroll offset of the document in the control, read with EM_GETSCROLLPOS and set with
        /// EM_SETSCROLLPOS, converting between the interop POINT and System.Drawing.Point.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Point ScrollPos
        {
            get
            {
                POINT s = new POINT(0, 0);
                SendMessage(new HandleRef(this, Handle), Messages.EM_GETSCROLLPOS, IntPtr.Zero, ref s);
                return (Point)s;
            }
            set
            {
                POINT s = new POINT(value);
                SendMessage(new HandleRef(this, Handle), Messages.EM_SETSCROLLPOS, IntPtr.Zero, ref s);
            }
        }

        /// <summary>
        /// Asks the control for its line count and collects the length of each line in order, so
        /// index i holds line i; it works on any RichTextBox, and the instance overload passes
        /// this.
        /// </summary>
        public static List<int> GetLineLengths(WinFormsRtbBase rtb)
        {
            var lengths = new List<int>();
            int lineCount = (int)SendMessage(rtb.Handle, Messages.EM_GETLINECOUNT, IntPtr.Zero, IntPtr.Zero);
            for (int i = 0; i < lineCount; i++)
            {
                // len in chars, which in the case of UTF not the same as byte length
                int len = GetLineLength(rtb, i);
                lengths.Add(len);
            }

            return lengths;
        }

        public List<int> GetLineLengths()
        {
            return GetLineLengths(this);
        }

        /// <summary>
        /// EM_LINELENGTH takes a character index and returns the length of the line holding it, so
        /// the line's first character index from GetFirstCharIndexFromLine selects the line.
        /// </summary>
        public static int GetLineLength(WinFormsRtbBase rtb, int lineIndex)
        {
            int startIndex = rtb.GetFirstCharIndexFromLine(lineIndex);
            return (int)SendMessage(rtb.Handle, Messages.EM_LINELENGTH, (IntPtr)startIndex, IntPtr.Zero);
        }
    }
}
