/*
 * Wraps a WinForms rich text box so callers can read and write the character and paragraph
 * formatting of the current selection by sending rich edit messages straight to the window handle.
 * Each getter fills a fresh CHARFORMAT or PARAFORMAT2 from the selection, then checks the returned
 * dwMask bit to tell a uniform attribute from a mixed one before reading it. Each setter sets only
 * the mask bits it means to change, so other attributes keep their values. Numbering indents are
 * measured by drawing sample glyphs with a GDI font built from the selection's face and size.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Drawing.Text;
using Zaldaren.Model.Text;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using FlowDirection = Zaldaren.Enums.FlowDirection;

namespace Zaldaren.Text
{
    /// <summary>
    /// Members read Handle, which in WinForms creates the native window if none exists yet, so any
    /// format call here forces window creation.
    /// </summary>
    internal class RichTextBoxEditor : RichTextBox
    {
        protected override CreateParams CreateParams
        {
            get
            {
                var cps = base.CreateParams;
                // Replacing the class name makes the native control a RichEdit20W window, the
                // Unicode rich edit class, instead of the class the base property picks; all the
                // format messages below go to that window.
                cps.ClassName = "RichEdit20W";
                return cps;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string SelectionFontName
        {
            get
            {
                CHARFORMAT cf = new CHARFORMAT();
                // cbSize must be set before sending so the control knows which struct layout it is
                // filling.
                cf.cbSize = Marshal.SizeOf(cf);
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETCHARFORMAT, Constants.SCF_SELECTION, ref cf);
                // When the selection mixes faces the control clears the Face mask bit, and this
                // getter then returns an empty string rather than a face name.
                if ((cf.dwMask & CharFormatMask.Face) <= 0)
                    return string.Empty;
                return cf.szFaceName;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public float? SelectionFontSize
        {
            get
            {
                CHARFORMAT cf = new CHARFORMAT();
                cf.cbSize = Marshal.SizeOf(cf);
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETCHARFORMAT, Constants.SCF_SELECTION, ref cf);
                // A cleared Size bit means the selection spans several sizes, reported as null.
                if ((cf.dwMask & CharFormatMask.Size) <= 0)
                    return null;
                // yHeight is in twips; dividing by 1440 gives inches and multiplying by 72 gives
                // points, so 240 twips becomes 12 points.
                return (cf.yHeight / 1440.0f) * 72.0f;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public FontStyle SelectionFontStyle
        {
            get
            {
                // Starts from Regular and ORs in each style whose state is uniformly on; an
                // Indeterminate result, meaning a mixed selection, adds nothing.
                FontStyle style = FontStyle.Regular;
                if (GetSelectionEffect(CharFormatEffect.Bold) == BoolState.True)
                    style |= FontStyle.Bold;
                if (GetSelectionEffect(CharFormatEffect.Italic) == BoolState.True)
                    style |= FontStyle.Italic;
                // Underline goes through SelectionUnderlined rather than GetSelectionEffect,
                // because GetSelectionEffect reports False for underline when bAnimation is 1,
                // while SelectionUnderlined counts bAnimation 1 as underlined.
                if (SelectionUnderlined)
                    style |= FontStyle.Underline;
                if (GetSelectionEffect(CharFormatEffect.Strikeout) == BoolState.True)
                    style |= FontStyle.Strikeout;
                return style;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool SelectionUnderlined
        {
            get
            {
                var cf = new CHARFORMAT();
                cf.cbSize = Marshal.SizeOf(cf);
                Zaldaren.Runtime.InteropServices.user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETCHARFORMAT, Constants.SCF_SELECTION, ref cf);
                // True when the underline effect bit is set or when bAnimation equals 1; unlike
                // most getters here, no mask bit is checked.
                return (cf.dwEffects & CharFormatEffect.Underline) > 0 || cf.bAnimation == 1;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Guid SelectionHyperlinkId
        {
            get
            {
                CHARFORMAT cf = new CHARFORMAT();
                cf.cbSize = Marshal.SizeOf(cf);
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETCHARFORMAT, Constants.SCF_SELECTION, ref cf);
                // The hyperlink identifier is kept in the LCID field of the characters; only
                // values from 1 to 100 with the LCID mask present are read as links, so zero,
                // negatives, values over 100 or a mixed selection give Guid.Empty.
                if ((cf.dwMask & CharFormatMask.LCID) == 0 || cf.LCID <= 0 || cf.LCID > 100)
                    return Guid.Empty;

                return CommonUtils.IntToGuid(cf.LCID);
            }
            set
            {
                CHARFORMAT cf = new CHARFORMAT();
                cf.cbSize = Marshal.SizeOf(cf);
                // Only the LCID bit is in the mask, so writing the identifier leaves face, size
                // and effects of the selection as they were.
                cf.dwMask |= CharFormatMask.LCID;
                cf.LCID = CommonUtils.GuidToInt(value);
                SetCharFormat(ref cf);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public GdiFont SelectionGdiFont
        {
            get
            {
                CHARFORMAT cf = new CHARFORMAT();
                cf.cbSize = Marshal.SizeOf(cf);
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETCHARFORMAT, Constants.SCF_SELECTION, ref cf);
                FontStyle style = FontStyle.Regular;
                // Effect bits are read without checking dwMask, so for a mixed selection the style
                // reflects only the bits the control reports as set.
                style |= ((cf.dwEffects & CharFormatEffect.Bold) > 0) ? FontStyle.Bold : FontStyle.Regular;
                style |= ((cf.dwEffects & CharFormatEffect.Italic) > 0) ? FontStyle.Italic : FontStyle.Regular;
                style |= ((cf.dwEffects & CharFormatEffect.Underline) > 0) ? FontStyle.Underline : FontStyle.Regular;
                style |= ((cf.dwEffects & CharFormatEffect.Strikeout) > 0) ? FontStyle.Strikeout : FontStyle.Regular;
                // Height goes from twips to points through DeviceIndependentUnit; the charset
                // byte, ClearType quality, text map mode and TrueType precision are the same for
                // every font returned.
                return new GdiFont(cf.szFaceName, (float)Zaldaren.Drawing.DeviceIndependentUnit.Convert(cf.yHeight).FromTwips().ToPoints(), style, (byte)1, FontQuality.ClearType, MapMode.Text, FontPrecision.TrueType);
            }
            set
            {
                CHARFORMAT cf = new CHARFORMAT();
                cf.cbSize = Marshal.SizeOf(cf);
                // All four style bits are in the mask even when their effect is off, so a style
                // missing from value is cleared on the selection rather than left as it was.
                cf.dwMask |= CharFormatMask.Face | CharFormatMask.Size | CharFormatMask.Bold | CharFormatMask.Italic | CharFormatMask.Underline | CharFormatMask.Strikeout;
                cf.szFaceName = value.Name;
                cf.yHeight = (int)Zaldaren.Drawing.DeviceIndependentUnit.Convert(value.SizeInPoints).FromPoints().ToTwips();
                cf.dwEffects |= ((value.Style & FontStyle.Bold) > 0) ? CharFormatEffect.Bold : 0;
                cf.dwEffects |= ((value.Style & FontStyle.Italic) > 0) ? CharFormatEffect.Italic : 0;
                cf.dwEffects |= ((value.Style & FontStyle.Underline) > 0) ? CharFormatEffect.Underline : 0;
                cf.dwEffects |= ((value.Style & FontStyle.Strikeout) > 0) ? CharFormatEffect.Strikeout : 0;
                SetCharFormat(ref cf);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public NumberingFormat SelectionNumberingFormat
        {
            get
            {
                var pf = new PARAFORMAT2();
                // The 32-entry array gives the struct its full tab-stop buffer before the control
                // fills it; every PARAFORMAT2 getter in this class allocates it the same way.
                pf.rgxTabs = new int[32];
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETPARAFORMAT, 0, pf);
                return new NumberingFormat(pf);
            }
            set
            {
                PARAFORMAT2 pf = new PARAFORMAT2();
                // The Offset bit makes the control apply dxOffset too, so numbering and its
                // hanging indent change together in one message.
                pf.dwMask = ParaFormatMask.Numbering | ParaFormatMask.NumberingStyle | ParaFormatMask.NumberingTab | ParaFormatMask.NumberingStart | ParaFormatMask.Offset;
                pf.wNumbering = (short)value.Numbering;
                pf.wNumberingStyle = (short)((int)value.NumberingStyle | 0x8000);
                // Numbering always restarts at 1 here; SelectionNumberingStart can change the
                // start afterwards.
                pf.wNumberingStart = 0x1;
                int tab = GetNumberingTab(value.Numbering);
                // wNumberingTab gets only the twip width of "X"; tab is reused below for the
                // offset, so this assignment must stay before the addition.
                pf.wNumberingTab = (short)tab;

                int indent = GetBulletIndent(value.Numbering);
                // GetBulletIndent returns pixels, so it is multiplied by 20 here to match tab,
                // which is already in twips.
                tab += indent * 20;

                // The hanging offset is the numbering tab plus the bullet width. The tab comes
                // back in twips (pixels times 20) and the measured width is scaled the same way
                // before the two are added. Example: with an 8 px wide "X", tab is 160;
                // with a 14 px "III)", the offset becomes 440.
                pf.dxOffset = tab;

                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_SETPARAFORMAT, 0, pf);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int[] CustomTabStops
        {
            get
            {
                var pf = new PARAFORMAT2();
                pf.rgxTabs = new int[32];
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETPARAFORMAT, 0, pf);
                // Tab positions are worked out from the filled struct by
                // RichTextTabStopCalculator; this getter only fetches the paragraph format.
                return RichTextTabStopCalculator.CalculateTabStops(pf);
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public short SelectionNumberingStart
        {
            get
            {

                var pf = new PARAFORMAT2();
                pf.rgxTabs = new int[32];
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETPARAFORMAT, 0, pf);
                // wNumberingStart is returned without a mask check, so for paragraphs with
                // different starts it is whatever value the control reports.
                return pf.wNumberingStart;
            }
            set
            {
                var pf = new PARAFORMAT2();
                // Only the NumberingStart bit is set, so numbering type, style, tab and offset are
                // kept.
                pf.dwMask = ParaFormatMask.NumberingStart;
                pf.wNumberingStart = value;
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_SETPARAFORMAT, 0, pf);
            }
        }

        /// <summary>
        /// Returns the width of "X" in the selection's font as twips, counted as pixels times 20,
        /// and 0 when there is no numbering; for example a 7 px wide "X" gives 140.
        /// </summary>
        private int GetNumberingTab(Numbering numbering)
        {
            int w = 0;
            if (numbering != Numbering.None)
            {
                CHARFORMAT cf = new CHARFORMAT();
                cf.cbSize = Marshal.SizeOf(cf);
                user32.SendMessage(new HandleRef(this, Handle),
                    Messages.EM_GETCHARFORMAT,
                    Constants.SCF_SELECTION, ref cf);

                // Same twips-to-points conversion as SelectionFontSize; the font is built Regular,
                // so bold or italic selected text does not change the measured width.
                float fontSizeInPoints = (cf.yHeight / 1440.0f) * 72.0f;
                // The using block disposes the GDI font right after measuring, so no font handle
                // outlives the call.
                using (GdiFont font = Fonts.CreateDefaultFont(cf.szFaceName, fontSizeInPoints, FontStyle.Regular, (byte)Constants.DEFAULT_CHARSET))
                {
                    string s = "X";
                    w = (int)Math.Round(font.MeasureString(s, Zaldaren.Runtime.InteropServices.DrawTextFlags.DT_SINGLELINE).Width);
                }
            }
            return (w * 20);
        }

        /// <summary>
        /// Measures a sample label for the numbering kind in the selection's face and size and
        /// returns its width in pixels, not twips, so callers scale by 20; Numbering.None returns 0
        /// without building a font.
        /// </summary>
        public int GetBulletIndent(Numbering numbering)
        {
            CHARFORMAT cf = new CHARFORMAT();
            cf.cbSize = Marshal.SizeOf(cf);
            user32.SendMessage(new HandleRef(this, Handle),
                Messages.EM_GETCHARFORMAT,
                Constants.SCF_SELECTION, ref cf);

            int x = 0;
            if (numbering != Numbering.None)
            {
                string s = string.Empty;
                // Letters use one "W", Arabic "0)", Roman "iii)" or "III)", so the wider Roman
                // labels yield a larger indent; for example "III)" measuring 18 px returns 18.
                switch (numbering)
                {
                    case Numbering.Bullet:
                        s = "X";
                        break;
                    case Numbering.Arabic:
                        s = "0)";
                        break;
                    case Numbering.Lowercase:
                    case Numbering.Uppercase:
                        s = "W";
                        break;
                    case Numbering.LowercaseRoman:
                        s = "iii)";
                        break;
                    case Numbering.UppercaseRoman:
                        s = "III)";
                        break;
                    // Kinds not listed fall back to the bullet sample "X".
                    default:
                        s = "X";
                        break;
                }
                using (GdiFont font = Fonts.CreateDefaultFont(cf.szFaceName, (cf.yHeight / 1440.0f) * 72.0f, FontStyle.Regular, (byte)Constants.DEFAULT_CHARSET))
                {                    
                    SizeF spacing = font.MeasureString(s, DrawTextFlags.DT_SINGLELINE);
                    // The width is rounded to the nearest whole pixel, so 13.4 becomes 13.
                    x = (int)Math.Round(spacing.Width);
                }
            }

            return x;
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool SelectionAllCaps
        {
            get
            {
                CHARFORMAT cf = new CHARFORMAT();
                cf.cbSize = Marshal.SizeOf(cf);
                user32.SendMessage(new HandleRef(this, Handle),
                    Messages.EM_GETCHARFORMAT,
                    Constants.SCF_SELECTION, ref cf);

                // Returns true when the AllCaps effect is on and also when the AllCaps mask bit is
                // clear, as it is for a mixed selection; false comes back only when the whole
                // selection is uniformly not all caps.
                return ((cf.dwMask & CharFormatMask.AllCaps) == 0 || (cf.dwEffects & CharFormatEffect.AllCaps) != 0);
            }
            set
            {
                CHARFORMAT cf = new CHARFORMAT();
                cf.cbSize = Marshal.SizeOf(cf);
                cf.dwMask = CharFormatMask.AllCaps;
                // When value is false, dwEffects stays zero under the AllCaps mask, which clears
                // all caps on the selection.
                if (value)
                    cf.dwEffects = CharFormatEffect.AllCaps;

                SetCharFormat(ref cf);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Color SelectionHighlightColor
        {
            get
            {
                CHARFORMAT cf = new CHARFORMAT();
                cf.cbSize = Marshal.SizeOf(cf);
                user32.SendMessage(new HandleRef(this, Handle),
                    Messages.EM_GETCHARFORMAT,
                    Constants.SCF_SELECTION, ref cf);

                // A color is returned only when the whole selection shares one background and the
                // automatic-background effect is off; in every other case the result is
                // Color.Empty.
                if ((cf.dwMask & CharFormatMask.BackColor) != 0 && (cf.dwEffects & CharFormatEffect.AutoBackColor) <= 0)
                    return ColorTranslator.FromWin32(cf.crBackColor);
                return Color.Empty;
            }
            set
            {
                CHARFORMAT cf = new CHARFORMAT();
                cf.cbSize = Marshal.SizeOf(cf);
                cf.dwMask = CharFormatMask.BackColor;
                // Color.Empty switches the selection back to the automatic background rather than
                // sending a color value.
                if (value.IsEmpty)
                    cf.dwEffects = CharFormatEffect.AutoBackColor;
                else
                    cf.crBackColor = ColorTranslator.ToWin32(value);

                SetCharFormat(ref cf);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int SelectionSpacingBefore
        {
            get
            {
                PARAFORMAT2 pf = new PARAFORMAT2();
                pf.rgxTabs = new int[32];
                user32.SendMessage(new HandleRef(this, Handle),
                    Messages.EM_GETPARAFORMAT,
                    0, pf);

                // A cleared SpaceBefore bit means the paragraphs differ; 0 is returned for that
                // case as well as for no spacing, and the value is passed on in the twips the
                // control reports.
                if ((pf.dwMask & ParaFormatMask.SpaceBefore) <= 0)
                    return 0;
                return pf.dySpaceBefore;
            }
            set
            {
                PARAFORMAT2 pf = new PARAFORMAT2();
                // Only SpaceBefore is in the mask, so line spacing and space after are untouched;
                // the value goes to the control unconverted.
                pf.dwMask = ParaFormatMask.SpaceBefore;
                pf.dySpaceBefore = value;
                user32.SendMessage(new HandleRef(this, Handle),
                    Messages.EM_SETPARAFORMAT,
                    0, pf);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int SelectionSpacingAfter
        {
            get
            {
                PARAFORMAT2 pf = new PARAFORMAT2();
                pf.rgxTabs = new int[32];
                user32.SendMessage(new HandleRef(this, Handle),
                    Messages.EM_GETPARAFORMAT,
                    0, pf);

                if ((pf.dwMask & ParaFormatMask.SpaceAfter) <= 0)
                    return 0;
                return pf.dySpaceAfter;
            }
            set
            {
                PARAFORMAT2 pf = new PARAFORMAT2();
                // Only SpaceAfter is in the mask, so the other paragraph settings stay; like the
                // before setter, no unit conversion is done.
                pf.dwMask = ParaFormatMask.SpaceAfter;
                pf.dySpaceAfter = value;
                user32.SendMessage(new HandleRef(this, Handle),
                    Messages.EM_SETPARAFORMAT,
                    0, pf);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int SelectionLineSpacing
        {
            get
            {
                PARAFORMAT2 pf = new PARAFORMAT2();
                pf.rgxTabs = new int[32];
                user32.SendMessage(new HandleRef(this, Handle),
                    Messages.EM_GETPARAFORMAT,
                    0, pf);

                // 20 is the fallback both for a mixed selection and for a stored spacing of zero;
                // it is the same value SetSelectionLineHeight writes for Single.
                if ((pf.dwMask & ParaFormatMask.LineSpacing) <= 0)
                    return 20;

                if (pf.dyLineSpacing != 0)
                {
                    return pf.dyLineSpacing;                    
                }

                return 20;
            }
            set
            {
                PARAFORMAT2 pf = new PARAFORMAT2();
                pf.dwMask = ParaFormatMask.LineSpacing;
                // Each write pairs value with rule 5, whatever rule the paragraph had, so
                // assigning this property also replaces the rule.
                pf.bLineSpacingRule = 5;
                pf.dyLineSpacing = value;
                user32.SendMessage(new HandleRef(this, Handle),
                    Messages.EM_SETPARAFORMAT,
                    0, pf);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public LineSpacingRule SelectionLineSpacingRule
        {
            get
            {
                PARAFORMAT2 pf = new PARAFORMAT2();
                pf.rgxTabs = new int[32];
                user32.SendMessage(new HandleRef(this, Handle),
                    Messages.EM_GETPARAFORMAT,
                    0, pf);

                // A mixed selection, with the LineSpacing bit cleared, reports Multiple.
                if ((pf.dwMask & ParaFormatMask.LineSpacing) <= 0)
                    return LineSpacingRule.Multiple;
                return (LineSpacingRule)pf.bLineSpacingRule;
            }
            set
            {
                PARAFORMAT2 pf = new PARAFORMAT2();
                pf.dwMask = ParaFormatMask.LineSpacing;
                pf.bLineSpacingRule = (byte)value;
                // The current spacing is read back first so that changing the rule keeps the
                // paragraph's spacing value; without it dyLineSpacing would be sent as zero. For a
                // mixed selection that read gives 20.
                pf.dyLineSpacing = this.SelectionLineSpacing;
                user32.SendMessage(new HandleRef(this, Handle),
                    Messages.EM_SETPARAFORMAT,
                    0, pf);
            }
        }

        public FlowDirection? SelectionRightToLeft
        {
            get
            {
                PARAFORMAT2 pf = new PARAFORMAT2();
                pf.rgxTabs = new int[32];
                user32.SendMessage(new HandleRef(this, Handle),
                    Messages.EM_GETPARAFORMAT,
                    0, pf);
                // RightToLeft comes back only when the RtlPara mask bit is set and the
                // right-to-left effect is on; every other case, mixed selections included, yields
                // LeftToRight, so the result is never null.
                return (((pf.dwMask & ParaFormatMask.RtlPara) > 0) && ((pf.wEffects & (long)ParaFormatEffect.RightToLeft) > 0)) ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            }
        }
        /// <summary>
        /// Reports a character effect as True, False or Indeterminate for the selection; the mask
        /// bit tested is the effect value cast to a mask, except the two script effects, which are
        /// both tested against the Subscript mask.
        /// </summary>
        public BoolState GetSelectionEffect(CharFormatEffect effect)
        {
            CHARFORMAT cf = new CHARFORMAT();
            cf.cbSize = Marshal.SizeOf(cf);
            user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETCHARFORMAT,
                Constants.SCF_SELECTION, ref cf);

            // Underline drawn through animation, with bAnimation 1, counts as not underlined here,
            // while SelectionUnderlined treats that same case as underlined.
            if (effect == CharFormatEffect.Underline && (cf.dwMask & CharFormatMask.Animation) > 0 && cf.bAnimation == 1)
                return BoolState.False;

            CharFormatMask mask = (CharFormatMask)effect;

            if ((int)effect == 0x00010000)
                mask = CharFormatMask.Subscript;
            else if ((int)effect == 0x00020000)
                mask = CharFormatMask.Subscript;

            // A missing mask bit means the selection mixes on and off, so Indeterminate is
            // returned before the effect bits are looked at.
            if ((cf.dwMask & mask) <= 0)
                return BoolState.Indeterminate;

            if ((cf.dwEffects & effect) <= 0)
                return BoolState.False;

            return BoolState.True;
        }

        /// <summary>
        /// Sets space before, space after and line spacing of the selected paragraphs in one
        /// message; for example Double goes out as Multiple with dyLineSpacing 40, while Exactly
        /// with 18 px sends 18 px converted to twips.
        /// </summary>
        public void SetSelectionLineHeight(float pxBefore, float pxAfter, LineSpacingRule rule, float pxLineHeight)
        {
            // The three named spacings are turned into the Multiple rule with fixed values of
            // 20, 30 and 40. These values are sent unconverted, while Exactly is converted from
            // pixels to twips. Any other rule leaves dyLineSpacing at zero.
            switch (rule)
            {
                case LineSpacingRule.Single:
                    rule = LineSpacingRule.Multiple;
                    pxLineHeight = 20.0f;
                    break;
                case LineSpacingRule.SinglePt5:
                    rule = LineSpacingRule.Multiple;
                    pxLineHeight = 30.0f;
                    break;
                case LineSpacingRule.Double:
                    rule = LineSpacingRule.Multiple;
                    pxLineHeight = 40.0f;
                    break;
            }

            var pf = new PARAFORMAT2();
            pf.dwMask = ParaFormatMask.SpaceBefore | ParaFormatMask.SpaceAfter | ParaFormatMask.LineSpacing;
            // Before and after spacing are taken in pixels and converted to twips here, unlike the
            // SelectionSpacingBefore and SelectionSpacingAfter setters, which send their values as
            // given.
            pf.dySpaceBefore = (int)Zaldaren.Drawing.DeviceIndependentUnit.Convert(pxBefore).FromPixels().ToTwips();
            pf.dySpaceAfter = (int)Zaldaren.Drawing.DeviceIndependentUnit.Convert(pxAfter).FromPixels().ToTwips();
            pf.bLineSpacingRule = (byte)rule;

            switch (rule)
            {
                case LineSpacingRule.Multiple:
                    // The cast truncates the fraction, so 30.9 would go out as 30.
                    pf.dyLineSpacing = (int)pxLineHeight;
                    break;
                case LineSpacingRule.Exactly:
                    pf.dyLineSpacing = (int)Zaldaren.Drawing.DeviceIndependentUnit.Convert(pxLineHeight).FromPixels().ToTwips();
                    break;
            }
            user32.SendMessage(new HandleRef(this, Handle), Zaldaren.Runtime.InteropServices.Messages.EM_SETPARAFORMAT, 0, pf);
        }

        /// <summary>
        /// Applies or removes one effect on the selection through SetEffect, with defaultOnly
        /// false.
        /// </summary>
        public virtual void SetSelectionEffect(CharFormatEffect effect, bool value)
        {
            SetEffect(effect, value, false);
        }

        /// <summary>
        /// Builds the mask from the effect and then sets or clears that effect; defaultOnly is not
        /// read in this body. Underline, subscript and superscript have their masks chosen
        /// explicitly, and both script effects share the Subscript mask.
        /// </summary>
        public virtual void SetEffect(CharFormatEffect effect, bool value, bool defaultOnly)
        {
            CHARFORMAT cf = new CHARFORMAT();
            cf.cbSize = Marshal.SizeOf(cf);
            CharFormatMask mask = (CharFormatMask)effect;
            switch (effect)
            {
                case CharFormatEffect.Underline:
                    mask = CharFormatMask.Underline;
                    break;
                case CharFormatEffect.Subscript:
                    mask = CharFormatMask.Subscript;
                    break;
                case CharFormatEffect.Superscript:
                    mask = CharFormatMask.Subscript;
                    break;
            }
            cf.dwMask = mask;
            // With value false the effect bits are zero under the chosen mask, which turns that
            // effect off for the whole selection.
            if (value)
                cf.dwEffects = effect;
            else
                cf.dwEffects = 0;

            //HACK: We cannot set Normal, so use Subscript instead.
            if (effect == CharFormatEffect.None)
            {
                // Normal has no effect bit of its own, so it is applied as two writes under the
                // same script mask: first subscript, then no script effect, which clears both
                // script states. A maintainer changing this must keep the final clearing send
                // and the shared mask.
                cf.dwMask = CharFormatMask.Subscript;
                cf.dwEffects = CharFormatEffect.Subscript;
                SetCharFormat(ref cf);
                cf.dwMask = CharFormatMask.Subscript;
                cf.dwEffects = 0;
                SetCharFormat(ref cf);
            }
            else
                SetCharFormat(ref cf);
        }
        /// <summary>
        /// Sends the struct for the selection only; every character setter in this class ends in
        /// this call.
        /// </summary>
        public void SetCharFormat(ref CHARFORMAT cf)
        {
            user32.SendMessage(new HandleRef(this, Handle), Zaldaren.Runtime.InteropServices.Messages.EM_SETCHARFORMAT,
                Constants.SCF_SELECTION, ref cf);
        }

        /// <summary>
        /// Paragraph counterpart of SetCharFormat, sending wParam 0 like the other paragraph
        /// messages in this class.
        /// </summary>
        public void SetParaFormat(ref PARAFORMAT2 pf)
        {
            user32.SendMessage(new HandleRef(this, Handle), Zaldaren.Runtime.InteropServices.Messages.EM_SETPARAFORMAT,
                0, pf);
        }
    }
}
