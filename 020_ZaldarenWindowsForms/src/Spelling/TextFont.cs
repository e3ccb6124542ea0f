/*
 * Exposes the character formatting of a RichTextBoxEx as nullable properties, reading and writing
 * it through the rich edit CHARFORMAT structure. Each getter fetches a fresh CHARFORMAT from the
 * control's window handle and, in most cases, returns null or an empty name when the matching
 * dwMask bit is cleared; for a selection, that means the attribute is not uniform. Each property
 * setter builds a structure whose dwMask names only the attributes being changed, so all others
 * stay as they are. It routes that structure through the private CharFormat setter, which applies
 * it and then raises the box's change notifications. The defaultFormatting flag chosen at
 * construction decides whether reads and writes target the control's default format or the current
 * selection.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Zaldaren.Model.Text;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms.Spelling
{
    internal sealed class TextFont : ITextFont
    {
        private readonly RichTextBoxEx richTextBox;
        /// <summary>
        /// Read by the CharFormat getter to pick the EM_GETCHARFORMAT wParam, and passed on to
        /// SetCharFormat when writing.
        /// </summary>
        private readonly bool defaultFormatting;

        public TextFont(RichTextBoxEx richTextBox, bool defaultFormatting)
        {
            this.richTextBox = richTextBox;
            this.defaultFormatting = defaultFormatting;
        }

        /// <summary>
        /// The control uses cbSize to recognise the structure layout, so every CHARFORMAT sent to
        /// it must come from here rather than from a bare constructor.
        /// </summary>
        private static CHARFORMAT CreateCharFormat()
        {
            CHARFORMAT result = new CHARFORMAT();
            result.cbSize = System.Runtime.InteropServices.Marshal.SizeOf(result);
            return result;
        }

        /// <summary>
        /// Nothing is cached, so each property read sends a message and reflects the format as it
        /// is at that moment.
        /// </summary>
        private CHARFORMAT CharFormat
        {
            get
            {
                CHARFORMAT cf = CreateCharFormat();
                // wParam 0 asks for the default character format and 1 for the format of the
                // current selection.
                user32.SendMessage(new HandleRef(richTextBox, richTextBox.Handle), Messages.EM_GETCHARFORMAT, (IntPtr)(defaultFormatting ? 0 : 1), ref cf);
                return cf;
            }
            set
            {
                // The format is applied first and the notifications follow, so listeners that
                // re-read the format see the new value.
                richTextBox.SetCharFormat(value, defaultFormatting);
                richTextBox.DoTextChanged();
                richTextBox.NotifyFormattingChanged(setRedo: true);
            }
        }

        public string Name
        {
            get
            {
                var cf = CharFormat;
                // A cleared FaceName bit means no single face name could be reported, which the
                // empty string stands for.
                if ((cf.dwMask & CharFormatMask.FaceName) == 0)
                {
                    return String.Empty;
                }
                return cf.szFaceName;
            }
            set
            {
                var cf = CreateCharFormat();
                cf.dwMask = CharFormatMask.FaceName;
                cf.szFaceName = value;
                CharFormat = cf;
            }
        }

        public Single? Size
        {
            get
            {
                var cf = CharFormat;
                if ((cf.dwMask & CharFormatMask.Size) == 0)
                {
                    return null;
                }
                // yHeight is in twips; for example, 240 becomes 240 / 1440 * 72 = 12 points.
                return cf.yHeight / 1440.0f * 72.0f;
            }
            set
            {
                if (value.HasValue)
                {
                    var cf = CreateCharFormat();
                    cf.dwMask = CharFormatMask.Size;
                    // The inverse conversion truncates toward zero, so 12 points gives 240 and
                    // 10.3 points gives 206 twips.
                    cf.yHeight = (Int32)(value / 72.0f * 1440.0f);
                    CharFormat = cf;
                }
            }
        }

        public TextColor? ForeColor
        {
            get
            {
                var cf = CharFormat;
                // Automatic color (the Auto effect) is reported as null, the same as a color that
                // is not uniform.
                Color? color = ((cf.dwMask & CharFormatMask.Color) != 0 && (cf.dwEffects & CharFormatEffect.Auto) == 0) ?
                    ColorTranslator.FromWin32(cf.crTextColor) : (Color?)null;
                return color != null ? (TextColor)color.Value : (TextColor?)null;
            }
            set
            {
                var cf = CreateCharFormat();
                cf.dwMask = CharFormatMask.Color;
                // Null or an empty TextColor switches the text back to automatic color instead of
                // writing a color value.
                if (value == null || value.Value.IsEmpty)
                {
                    cf.dwEffects = CharFormatEffect.Auto;
                }
                else
                {
                    cf.crTextColor = ColorTranslator.ToWin32(value.Value.Color);
                }
                CharFormat = cf;
            }
        }

        public TextColor? BackColor
        {
            get
            {
                var cf = CharFormat;
                // The BackColor effect flag marks an automatic background, so it is treated like
                // an absent value.
                Color? color = ((cf.dwMask & CharFormatMask.BackColor) != 0 && (cf.dwEffects & CharFormatEffect.BackColor) == 0) ?
                    ColorTranslator.FromWin32(cf.crBackColor) : (Color?)null;
                return color != null ? (TextColor)color.Value : (TextColor?)null;
            }
            set
            {
                var cf = CreateCharFormat();
                cf.dwMask = CharFormatMask.BackColor;
                if (value == null || value.Value.IsEmpty)
                {
                    cf.dwEffects = CharFormatEffect.BackColor;
                }
                else
                {
                    cf.crBackColor = ColorTranslator.ToWin32(value.Value.Color);
                }
                CharFormat = cf;
            }
        }

        public Boolean? GetEffect(CharFormatEffect effect)
        {
            var cf = CharFormat;
            // An active animation counts as blink and is reported before the mask checks below.
            if (effect == CharFormatEffect.Blink && (cf.dwMask & CharFormatMask.Animation) != 0 && cf.bAnimation == 1)
            {
                return true;
            }
            // The effect's own value is used as its mask bit, except for sub- and superscript,
            // which share a mask covering both.
            Int32 mask = (Int32)effect;
            if (effect == CharFormatEffect.Subscript)
            {
                mask = (Int32)(CharFormatMask.Superscript | CharFormatMask.Subscript);
            }
            else if (effect == CharFormatEffect.Superscript)
            {
                mask = (Int32)(CharFormatMask.Superscript | CharFormatMask.Subscript);
            }
            // A cleared mask bit yields null rather than false, keeping "not uniform" apart from
            // "off".
            if ((cf.dwMask & (CharFormatMask)mask) == 0)
            {
                return null;
            }
            return (cf.dwEffects & effect) != 0;
        }

        public void SetEffect(CharFormatEffect effect, Boolean? value)
        {
            // Null means no change, so nothing is sent to the control.
            if (value == null)
            {
                return;
            }
            var cf = CreateCharFormat();
            CharFormatMask mask = (CharFormatMask)effect;
            if (effect == CharFormatEffect.Subscript)
            {
                // Naming both bits in the mask while setting only one effect makes subscript and
                // superscript exclusive: setting one on clears the other, and setting either off
                // clears both.
                mask = CharFormatMask.Superscript | CharFormatMask.Subscript;
            }
            else if (effect == CharFormatEffect.Superscript)
            {
                mask = CharFormatMask.Superscript | CharFormatMask.Subscript;
            }
            if (effect == CharFormatEffect.Blink)
            {
                // When blink is set, the animation attribute is also written with 0, so any
                // animation on the text is cleared.
                mask |= CharFormatMask.Animation;
                cf.bAnimation = 0;
            }
            cf.dwMask = mask;
            cf.dwEffects = value.Value ? effect : 0;
            CharFormat = cf;
        }

        public Boolean? Bold
        {
            get
            {
                return GetEffect(CharFormatEffect.Bold);
            }
            set
            {
                SetEffect(CharFormatEffect.Bold, value);
            }
        }

        public Boolean? Italic
        {
            get
            {
                return GetEffect(CharFormatEffect.Italic);
            }
            set
            {
                SetEffect(CharFormatEffect.Italic, value);
            }
        }

        public Boolean? Underline
        {
            get
            {
                Boolean? result = GetEffect(CharFormatEffect.Underline);
                // When the underline effect is on, this reads the format again and reports true
                // only for the Single and DoubleWave styles; any other style reads back as false.
                if (result == true)
                {
                    return UnderlineStyle == Enums.TextUnderlineStyle.Single ||
                        UnderlineStyle == Enums.TextUnderlineStyle.DoubleWave;
                }
                return result;
            }
            set
            {
                SetEffect(CharFormatEffect.Underline, value);
            }
        }

        public Enums.TextUnderlineStyle? UnderlineStyle
        {
            get
            {
                var cf = CharFormat;
                if ((cf.dwMask & CharFormatMask.UnderlineType) == 0)
                {
                    return null;
                }
                // With the mask bit set but the effect off, the style is reported as None instead
                // of the stored type.
                if ((cf.dwEffects & CharFormatEffect.Underline) == 0)
                {
                    return Enums.TextUnderlineStyle.None;
                }
                // The low nibble of bUnderlineType holds the style, and the high nibble holds the
                // underline color read by TextUnderlineColor.
                return ((Enums.TextUnderlineStyle)(cf.bUnderlineType & 0x0F));
            }
            set
            {
                if (value != null)
                {
                    // The current color nibble is kept so that changing the style does not lose
                    // the underline color.
                    UnderlineColor color = TextUnderlineColor;
                    if (value == Enums.TextUnderlineStyle.None)
                    {
                        // without an underline, reset the underline color to automatic
                        color = UnderlineColor.Auto;
                    }
                    // Unlike the other setters, this starts from the current format, but the mask
                    // is then narrowed to UnderlineType, so only the combined style and color byte
                    // is applied.
                    var cf = CharFormat;
                    cf.dwMask = CharFormatMask.UnderlineType;
                    cf.bUnderlineType = (Byte)((Byte)value.Value | (Byte)color);
                    CharFormat = cf;
                }
            }
        }

        /// <summary>
        /// Falls back to Auto when the underline type is not uniform, so a later style change
        /// writes the automatic color.
        /// </summary>
        private UnderlineColor TextUnderlineColor
        {
            get
            {
                var cf = CharFormat;
                if ((cf.dwMask & CharFormatMask.UnderlineType) == 0)
                {
                    return UnderlineColor.Auto;
                }
                return ((UnderlineColor)(cf.bUnderlineType & 0xF0));
            }
        }

        public Boolean? StrikeThrough
        {
            get
            {
                return GetEffect(CharFormatEffect.StrikeThrough);
            }
            set
            {
                SetEffect(CharFormatEffect.StrikeThrough, value);
            }
        }

        public Boolean? Subscript
        {
            get
            {
                return GetEffect(CharFormatEffect.Subscript);
            }
            set
            {
                SetEffect(CharFormatEffect.Subscript, value);
            }
        }

        public Boolean? Superscript
        {
            get
            {
                return GetEffect(CharFormatEffect.Superscript);
            }
            set
            {
                SetEffect(CharFormatEffect.Superscript, value);
            }
        }

        public Boolean? Shadow
        {
            get
            {
                return GetEffect(CharFormatEffect.Shadow);
            }
            set
            {
                SetEffect(CharFormatEffect.Shadow, value);
            }
        }

        public Single? Spacing
        {
            get
            {
                var cf = CharFormat;
                if ((cf.dwMask & CharFormatMask.Spacing) == 0)
                {
                    return null;
                }
                // sSpacing is in twips; for example, 40 becomes 2 points, and setting 1.5 points
                // writes 30.
                return cf.sSpacing / 20.0f;
            }
            set
            {
                if (value.HasValue)
                {
                    var cf = CreateCharFormat();
                    cf.dwMask = CharFormatMask.Spacing;
                    cf.sSpacing = (Int16)(value.Value * 20.0f);
                    CharFormat = cf;
                }
            }
        }

        public Boolean? SmallCaps
        {
            get
            {
                return GetEffect(CharFormatEffect.SmallCaps);
            }
            set
            {
                SetEffect(CharFormatEffect.SmallCaps, value);
            }
        }

        public Boolean? AllCaps
        {
            get
            {
                return GetEffect(CharFormatEffect.AllCaps);
            }
            set
            {
                SetEffect(CharFormatEffect.AllCaps, value);
            }
        }

        public Int32? LanguageId
        {
            get
            {
                var cf = CharFormat;
                if ((cf.dwMask & CharFormatMask.LCID) == 0)
                {
                    return null;
                }
                return cf.LCID;
            }
            set
            {
                if (value.HasValue)
                {
                    var cf = CreateCharFormat();
                    cf.dwMask = CharFormatMask.LCID;
                    cf.LCID = value.Value;
                    CharFormat = cf;
                }
            }
        }

        public Boolean? Kerning
        {
            get
            {
                var cf = CharFormat;
                if ((cf.dwMask & CharFormatMask.Kerning) == 0)
                {
                    return null;
                }
                // Any positive wKerning reads as true; setting true writes 12 and setting false
                // writes 0.
                return cf.wKerning > 0;
            }
            set
            {
                if (value.HasValue)
                {
                    var cf = CreateCharFormat();
                    cf.dwMask = CharFormatMask.Kerning;
                    cf.wKerning = (Int16)(value.Value ? (Int16)12 : (Int16)0);
                    CharFormat = cf;
                }
            }
        }

        public Byte? CharSet
        {
            get
            {
                var cf = CharFormat;
                if ((cf.dwMask & CharFormatMask.CharSet) == 0)
                {
                    return null;
                }
                return cf.bCharSet;
            }
            set
            {
                if (value.HasValue)
                {
                    var cf = CreateCharFormat();
                    cf.dwMask = CharFormatMask.CharSet;
                    cf.bCharSet = value.Value;
                    CharFormat = cf;
                }
            }
        }

        /// <summary>
        /// These three delegate straight to the control and do not go through the CharFormat
        /// setter, so its notification calls are not made here by this class.
        /// </summary>
        public void Reset()
        {
            richTextBox.ClearFormatting();
        }

        public void GrowFontSize()
        {
            richTextBox.GrowFontSize();
        }

        public void ShrinkFontSize()
        {
            richTextBox.ShrinkFontSize();
        }
    }
}
