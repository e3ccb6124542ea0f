/*
 * Shows rich text in one uniform display font and color, while keeping each character's original
 * formatting so the rich text can be rebuilt. The Rtf setter loads incoming RTF into a temporary
 * box, saves each character's original character and paragraph format in _lcidDictionary, and
 * stamps the character's LCID field with its table key. The Rtf getter reads those stamps back and
 * restores the saved formats into a new temporary box before returning its RTF. Hyperlinks are
 * carried as LCID values from 1 to 100. Add, set and remove operations on hyperlinks are wrapped
 * in transactions on UndoRedo.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;

using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Windows.Forms
{
    public class PlainRichTextBox : RichTextBoxEx, IUndoRedo
    {
        /// <summary>
        /// The display font and color set here are what the Rtf accessors apply to every character
        /// and to the temporary boxes.
        /// </summary>
        public PlainRichTextBox()
        {
            DisplayFont = new Font("Zaldaren", 8.25f, FontStyle.Regular, GraphicsUnit.Point);
            DisplayForeColor = Color.Black;
        }

        /// <summary>
        /// Maps each LCID stamp to the formatting it stands for. It stays null until the Rtf setter
        /// runs; IsHyperlink and GetHyperlinkId(bool) check for null, but SetHyperlinkId does not.
        /// </summary>
        private Dictionary<int, LCIDEntry> _lcidDictionary = null;
        /// <summary>
        /// Captured from the temporary box in ConvertRtfToPlain and used by ConvertPlainToRtf
        /// whenever no saved entry supplies a format.
        /// </summary>
        private PARAFORMAT2 _defaultParaFormat = new PARAFORMAT2();
        private CHARFORMAT _defaultCharFormat = new CHARFORMAT();

        #region Hyperlink Access Methods

        /// <summary>
        /// Returns the stored link id, which is the LCID kept in the entry, not the stamp in cf. It
        /// returns 0 whenever IsHyperlink rejects the stamp.
        /// </summary>
        public override int GetHyperlinkId(CHARFORMAT cf)
        {
            if (IsHyperlink(cf))
            {
                LCIDEntry entry = _lcidDictionary[cf.LCID];
                return entry.CharFormat.LCID;
            }

            return 0;
        }

        /// <summary>
        /// Registers a new link id under a fresh stamp and writes that stamp into cf. The caller
        /// must still apply cf to the text for the link to show.
        /// </summary>
        public override void SetHyperlinkId(ref CHARFORMAT cf, int id)
        {
            // Finds the lowest free key from 1 upward. For example, if keys 0 to 5 are taken, the
            // stamp is 6.
            int lcid = 1;
            while (_lcidDictionary.ContainsKey(lcid))
                ++lcid;

            cf.dwMask |= CharFormatMask.CFM_LCID;
            cf.LCID = lcid;
            
            CHARFORMAT cha = new CHARFORMAT();
            cha.cbSize = Marshal.SizeOf(cha);
            cha.dwMask = CharFormatMask.CFM_LCID;
            cha.dwEffects = (CharFormatEffect)0;
            cha.LCID = id;

            // Set ParaFormat Values
            PARAFORMAT2 para = new PARAFORMAT2();
            para.cbSize = Marshal.SizeOf(para);
            para.dwMask = 0;

            // The entry's char format has only CFM_LCID in its mask. ConvertPlainToRtf treats that
            // exact mask as a link with no formatting of its own.
            LCIDEntry entry = new LCIDEntry(lcid, cha, para, true);
            _lcidDictionary.Add(lcid, entry);
        }

        /// <summary>
        /// A stamp counts as a link only if its entry has CFM_LCID set and an LCID from 1 to 100.
        /// Characters loaded from RTF with such a language value are read as links, and this is how
        /// link ids survive a round trip through Rtf.
        /// </summary>
        public override bool IsHyperlink(CHARFORMAT cf)
        {
            if (_lcidDictionary == null)
                return false;

            if (_lcidDictionary.ContainsKey(cf.LCID))
            {
                LCIDEntry entry = _lcidDictionary[cf.LCID];
                return (entry.CharFormat.dwMask & CharFormatMask.CFM_LCID) != 0 &&
                    (entry.CharFormat.LCID > 0) &&
                    (entry.CharFormat.LCID <= 100);
            }
            return false;
        }

        /// <summary>
        /// With no selection, asks the control for one char format. With a selection, returns an id
        /// only if every mapped character agrees on the same stored LCID; otherwise it returns 0.
        /// </summary>
        protected override int GetHyperlinkId(bool selection)
        {
            bool first = false;
            CHARFORMAT cf = new CHARFORMAT();
            cf.cbSize = Marshal.SizeOf(cf);
            if (SelectionLength == 0)
            {
                // The wParam of EM_GETCHARFORMAT is 1 (the selection) or 0 (the control's default
                // format).
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETCHARFORMAT, (selection ? 1 : 0), ref cf);
                return GetHyperlinkId(cf);
            }
            else
            {
                // The first mapped entry becomes the reference. Later entries count only if their
                // mask has CFM_LCID, and a differing stored LCID ends the search with no id.
                CharFormatTable cfTable = GetCharFormats();

                IDictionaryEnumerator iDictEnumerator = (IDictionaryEnumerator)cfTable.GetEnumerator();
                while (iDictEnumerator.MoveNext())
                {
                    CHARFORMAT html1 = (CHARFORMAT)iDictEnumerator.Value;

                    // Reset Values on Windows NT/2000/XP All selected
                    if (_lcidDictionary != null && _lcidDictionary.ContainsKey(html1.LCID))
                    {
                        LCIDEntry entry = _lcidDictionary[html1.LCID];
                        if (entry != null)
                        {
                            if (!first)
                            {
                                cf = html1;
                                first = true;
                            }
                            else if ((entry.CharFormat.dwMask & CharFormatMask.CFM_LCID) != 0)
                            {
                                if (entry.CharFormat.LCID != _lcidDictionary[cf.LCID].CharFormat.LCID)
                                {
                                    first = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // If no character in the selection had a mapped stamp, first stays false and the
            // result is 0.
            return first ? GetHyperlinkId(cf) : 0;
        }
        #endregion

        #region Public/Protected Properties

        public PlainRichTextUndoRedoCollection UndoRedo
        {
            get { return undoredo; }
        }
        PlainRichTextUndoRedoCollection undoredo = new PlainRichTextUndoRedoCollection();

        public Color HyperLinkColor
        {
            get { return hyperlinkcolor; }
            set { hyperlinkcolor = value; }
        }
        Color hyperlinkcolor = Color.FromArgb(0, 0, 255);

        public bool IsRichText
        {
            get { return isrichtext; }
            set
            {
                if (isrichtext == value)
                    return;

                isrichtext = value;
            }
        }
        bool isrichtext = true;

        public string DefaultText
        {
            get { return defaulttext; }
            // The default text is copied into Text only while the box is empty; existing text is
            // left as it is.
            set
            {
                defaulttext = value;
                if (Text.Length == 0)
                    Text = defaulttext;
            }
        }
        string defaulttext = string.Empty;

        public Font DisplayFont
        {
            get;
            set;
        }

        public Color DisplayForeColor
        {
            get;
            set;
        }

        /// <summary>
        /// Extends the base default so that color, animation and underline are all forced. Clearing
        /// dwEffects turns off underline and auto color, so the color set here applies.
        /// </summary>
        protected override void GetDefaultCharFormat(ref CHARFORMAT cf)
        {
            base.GetDefaultCharFormat(ref cf);

            // Use Default Color, Animation and Underline
            cf.dwMask |= CharFormatMask.CFM_COLOR | CharFormatMask.CFM_ANIMATION | CharFormatMask.CFM_UNDERLINE;
            cf.dwEffects = 0;
            cf.crTextColor = ColorTranslator.ToWin32(DefaultFontColor);
            cf.bAnimation = 0;
        }

        /// <summary>
        /// Hides the base Rtf. Reads and writes go through a temporary RichTextBoxEx, so callers
        /// get the rebuilt rich text rather than the display-formatted text held in the control.
        /// </summary>
        public string Rtf
        {
            get
            {
                // An empty box gives an empty string without creating a temporary control.
                if (TextLength == 0)
                    return string.Empty;

                // The temporary box gets the display defaults first, so that characters with no
                // saved format fall back to them.
                using (RichTextBoxEx rtb = new RichTextBoxEx())
                {
                    rtb.DefaultFontColor = DisplayForeColor;
                    rtb.DefaultFontName = DisplayFont.Name;
                    rtb.DefaultFontSizeInPoints = DisplayFont.SizeInPoints;

                    ConvertPlainToRtf(rtb);
                    return rtb.Rtf;
                }
            }
            set
            {
                // Loading the RTF into a temporary box first lets ConvertRtfToPlain read the
                // original per-character formats before the control itself is changed.
                using (RichTextBoxEx rtb = new RichTextBoxEx())
                {
                    rtb.DefaultFontColor = DisplayForeColor;
                    rtb.DefaultFontName = DisplayFont.Name;
                    rtb.DefaultFontSizeInPoints = DisplayFont.SizeInPoints;

                    rtb.Rtf = value;
                    ConvertRtfToPlain(rtb);
                }
            }
        }

        #endregion

        #region Private Methods: Conversions

        /// <summary>
        /// Rebuilds _lcidDictionary from scratch, so stamps from any earlier load are discarded.
        /// Each character gets the display font and color, with its key written into the LCID
        /// field.
        /// </summary>
        private void ConvertRtfToPlain(RichTextBoxEx richTextBox)
        {
            // Ensure Temp at least 1 Character for Defaults
            CHARRANGE all = new CHARRANGE(0, richTextBox.TextLength + 1);
            CharFormatTable cfTable = richTextBox.GetCharFormats(all);
            ParaFormatTable pfTable = richTextBox.GetParaFormats(all);
            CharFormatTable cfBackup = (CharFormatTable)cfTable.Clone();
            
            _lcidDictionary = new Dictionary<int, LCIDEntry>();

            // The extra position past the end copies the last real character's formats. For text
            // "ab", the range length is 3 and slot 2 takes slot 1's formats.
            if (all.Length > 1)
            {
                // Set Undefined Defaults
                cfTable[all.Length - 1] = cfTable[all.Length - 2];
                pfTable[all.Length - 1] = pfTable[all.Length - 2];
            }

            IDictionaryEnumerator iDictEnumerator = (IDictionaryEnumerator)cfTable.GetEnumerator();

            _defaultParaFormat = richTextBox.GetDefaultParaFormat();
            _defaultCharFormat = richTextBox.GetDefaultCharFormat();

            LOGFONT lf = new LOGFONT();
            DisplayFont.ToLogFont(lf);

            // CHARFORMAT heights are in twips, which are points times 20. For example, 8.25 points
            // gives 165.
            int yHeight = (int)(DisplayFont.SizeInPoints * 20);

            while (iDictEnumerator.MoveNext())
            {
                // The table key serves as the character's stamp and as its dictionary key.
                int lcid = Convert.ToInt32(iDictEnumerator.Key);
                CHARFORMAT charFormat = (CHARFORMAT)iDictEnumerator.Value;
                PARAFORMAT2 paraFormat = pfTable[lcid];

                // Add LCID and Values
                _lcidDictionary.Add(lcid, new LCIDEntry(lcid, charFormat, paraFormat));

                // Set Values
                charFormat.szFaceName = lf.lfFaceName;
                charFormat.yHeight = yHeight;
                charFormat.bCharSet = lf.lfCharSet;
                charFormat.bPitchAndFamily = lf.lfPitchAndFamily;
                charFormat.crTextColor = ColorTranslator.ToWin32(DisplayForeColor);

                // Set the mask, effects and LCID (we track this value to track hyperlinks)
                charFormat.dwMask = CharFormatMask.CFM_FACE
                    | CharFormatMask.CFM_SIZE
                    | CharFormatMask.CFM_CHARSET
                    | CharFormatMask.CFM_COLOR
                    | CharFormatMask.CFM_BACKCOLOR
                    | CharFormatMask.CFM_LCID;

                charFormat.dwEffects = CharFormatEffect.CFE_AUTOBACKCOLOR;
                charFormat.LCID = lcid;

                // For a link, CFM_COLOR is dropped from the mask so the link keeps its own color
                // instead of the display color.
                if (IsHyperlink(charFormat))
                    charFormat.dwMask &= ~CharFormatMask.CFM_COLOR;

                // Edits go into the clone, so the enumeration over cfTable is not disturbed.
                cfBackup[lcid] = charFormat;
            }

            // We need to set the Font, if you don't it isn't required in console but default app in .NET won't work
            Font = DisplayFont;

            // The original RTF must be loaded before SetCharFormats, or the stamped formats would
            // be replaced by the load.
            base.Rtf = richTextBox.Rtf;

            // Set the Mapped Values
            SetCharFormats(all, cfBackup);
            AlignAll(TextAlign.Left);

            ForeColor = DisplayForeColor;
        }

        /// <summary>
        /// Works in reverse of ConvertRtfToPlain. Each character's stamp picks a saved format, and
        /// the result is written into the given box. Bold, italic and underline come from this
        /// control's current formatting; face, size, charset, colors and alignment come from the
        /// saved format.
        /// </summary>
        private void ConvertPlainToRtf(RichTextBoxEx richTextBox)
        {
            CHARRANGE all = new CHARRANGE(0, this.TextLength + 1);
            CharFormatTable cfTable = GetCharFormats(all);

            // Clone for Comparisons
            CharFormatTable cfTableRtf = (CharFormatTable)cfTable.Clone();
            IDictionaryEnumerator iDictEnumerator = (IDictionaryEnumerator)cfTable.GetEnumerator();

            ParaFormatTable pfTable = GetParaFormats(all);
            ParaFormatTable pfTableRtf = (ParaFormatTable)pfTable.Clone();

            while (iDictEnumerator.MoveNext())
            {
                int lcid = Convert.ToInt32(iDictEnumerator.Key);
                
                // Reset Values
                CHARFORMAT cfSet = (CHARFORMAT)iDictEnumerator.Value;
                PARAFORMAT2 pfSet = pfTable[lcid];
                // This is the stamp found in the control now. Text typed after loading may carry a
                // stamp that has no entry.
                int lid = cfSet.LCID;

                CHARFORMAT cfSource = cfTableRtf[lcid];
                PARAFORMAT2 pfSource = pfTableRtf[lcid];

                bool link = false;
                if (_lcidDictionary == null || _lcidDictionary.Count == 0)
                {
                    // No LCIDs... we need to do this for NT/2000/XP
                    cfSource = _defaultCharFormat;
                    pfSource = _defaultParaFormat;
                }
                else if (_lcidDictionary.ContainsKey(lid))
                {
                    // Validate against our Table
                    LCIDEntry entry = (LCIDEntry)_lcidDictionary[lid];
                    cfSource = entry.CharFormat;
                    pfSource = entry.ParaFormat;
                    link = entry.Hyperlink;

                    if (link)
                    {
                        // We have to create a hyperlink, look for the previous formatting since the LCID should
                        // only be set for hyperlinks
                        if (cfSource.dwMask == CharFormatMask.CFM_LCID)
                        {
                            // A link entry that has only CFM_LCID borrows the nearest earlier
                            // entry that has a real format. For example, stamp 6 checks 5, then 4,
                            // and so on; if none has one, the default format is used.
                            cfSource = _defaultCharFormat;

                            for (int i = lid - 1; i >= 0; --i)
                            {
                                if (_lcidDictionary.ContainsKey(i))
                                {
                                    LCIDEntry sEntry = (LCIDEntry)_lcidDictionary[i];
                                    if (sEntry.CharFormat.dwMask != CharFormatMask.CFM_LCID)
                                    {
                                        cfSource = sEntry.CharFormat;
                                        break;
                                    }
                                }
                            }
                        }

                        // The link id goes back into LCID, so IsHyperlink can find the link again
                        // when this RTF is loaded.
                        cfSource.crTextColor = ColorTranslator.ToWin32(HyperLinkColor);
                        cfSource.dwMask |= CharFormatMask.CFM_LCID | CharFormatMask.CFM_UNDERLINE;
                        cfSource.dwEffects |= CharFormatEffect.CFE_UNDERLINE;
                        cfSource.LCID = entry.CharFormat.LCID;
                    }
                }
                else
                {
                    // Default is Last One (but make sure it isn't a link)
                    cfSource = _defaultCharFormat;
                    pfSource = _defaultParaFormat;

                    // An unknown stamp takes the nearest earlier non-link entry. Its hyperlink
                    // color is swapped for the default color, and its LCID is reset so no stray
                    // link id is written out.
                    for (int i = lid - 1; i >= 0; --i)
                    {
                        if (_lcidDictionary.ContainsKey(i))
                        {
                            LCIDEntry sEntry = (LCIDEntry)_lcidDictionary[i];
                            if (sEntry.CharFormat.dwMask != CharFormatMask.CFM_LCID)
                            {
                                cfSource = sEntry.CharFormat;
                                pfSource = sEntry.ParaFormat;

                                // If the value is a legacy hyperlink color (this can happen in rare circumstances)
                                if (cfSource.crTextColor == ColorTranslator.ToWin32(HyperLinkColor))
                                    cfSource.crTextColor = _defaultCharFormat.crTextColor;
                                cfSource.LCID = _defaultCharFormat.LCID;
                                
                                break;
                            }
                        }
                    }
                }

                // Set the values
                cfSet.szFaceName = cfSource.szFaceName;
                cfSet.bCharSet = cfSource.bCharSet;
                cfSet.bPitchAndFamily = cfSource.bPitchAndFamily;
                cfSet.yHeight = cfSource.yHeight;
                cfSet.crTextColor = cfSource.crTextColor;
                cfSet.crBackColor = cfSource.crBackColor;
                cfSet.LCID = cfSource.LCID;

                // The mask is rebuilt from scratch. Only attributes the source actually defined
                // are applied, and the saved mask decides which of this control's own style bits
                // carry over.
                CharFormatMask saveMask = cfSet.dwMask;
                cfSet.dwMask = CharFormatMask.CFM_LCID;

                // Now validate the values
                if ((cfSource.dwMask & CharFormatMask.CFM_COLOR) != 0)
                    cfSet.dwMask |= CharFormatMask.CFM_COLOR;
                if ((cfSource.dwMask & CharFormatMask.CFM_FACE) != 0)
                    cfSet.dwMask |= CharFormatMask.CFM_FACE;
                if ((cfSource.dwMask & CharFormatMask.CFM_SIZE) != 0)
                    cfSet.dwMask |= CharFormatMask.CFM_SIZE;
                if ((cfSource.dwMask & CharFormatMask.CFM_CHARSET) != 0)
                    cfSet.dwMask |= CharFormatMask.CFM_CHARSET;
                if ((cfSource.dwMask & CharFormatMask.CFM_BACKCOLOR) != 0)
                    cfSet.dwMask |= CharFormatMask.CFM_BACKCOLOR;
                // Bold and italic depend on the current control's mask, and the effects bits in
                // cfSet come from the current format, not from the saved one.
                if ((saveMask & CharFormatMask.CFM_BOLD) != 0)
                    cfSet.dwMask |= CharFormatMask.CFM_BOLD;
                if ((saveMask & CharFormatMask.CFM_ITALIC) != 0)
                    cfSet.dwMask |= CharFormatMask.CFM_ITALIC;

                // Underline
                if ((saveMask & CharFormatMask.CFM_UNDERLINE) != 0)
                {
                    if ((saveMask & CharFormatMask.CFM_UNDERLINETYPE) == 0)
                        cfSet.dwMask |= CharFormatMask.CFM_UNDERLINE;
                    else
                    {
                        // On underline style, set the underline bit
                        UnderlineStyle style = (UnderlineStyle)(cfSet.bUnderlineType & 0x0F);
                        // The low 4 bits of bUnderlineType hold the style. Only plain and thick
                        // styles set the underline mask.
                        if (style == UnderlineStyle.CFU_UNDERLINE ||
                            style == UnderlineStyle.CFU_UNDERLINETHICK)
                            cfSet.dwMask |= CharFormatMask.CFM_UNDERLINE;
                    }
                }

                // Only the auto color flags are taken from the source's effects.
                if ((cfSource.dwEffects & CharFormatEffect.CFE_AUTOCOLOR) != 0)
                    cfSet.dwEffects |= CharFormatEffect.CFE_AUTOCOLOR;
                if ((cfSource.dwEffects & CharFormatEffect.CFE_AUTOBACKCOLOR) != 0)
                    cfSet.dwEffects |= CharFormatEffect.CFE_AUTOBACKCOLOR;

                // Prepare Paragraph Formatting
                pfSet.dwMask = ParaFormatMask.PFM_ALIGNMENT;
                // Only alignment is restored at paragraph level; other paragraph properties come
                // from the loaded RTF.
                pfSet.wAlignment = pfSource.wAlignment;

                // Put back the values to the table
                cfTableRtf[lcid] = cfSet;
                pfTableRtf[lcid] = pfSet;
            }

            // Raw text and formatting come from base.Rtf first, and then the mapped tables are
            // applied over it in order.
            richTextBox.Rtf = base.Rtf;
            richTextBox.SetCharFormats(all, cfTableRtf);
            richTextBox.SetParaFormats(all, pfTableRtf);
        }

        #endregion

        #region Public Events

        public event EventHandler OnAddHyperLink;
        public event EventHandler OnEditHyperLink;
        public event EventHandler OnOpenHyperLink;
        public event EventHandler OnCopyHyperLink;
        public event EventHandler OnRemoveHyperLink;

        /// <summary>
        /// Records the converted Rtf before and after, so the whole removal is one undo step in
        /// UndoRedo.
        /// </summary>
        public override void RemoveHyperlink(int start, int length)
        {
            UndoRedo.StartTransaction(PlainRichTextUndoRedoActions.RemoveHyperLink, Rtf);

            try
            {
                // The control's own undo is paused so the formatting changes below are not
                // recorded twice. The nested finally blocks make sure undo is resumed and the
                // transaction is closed even if an exception is thrown.
                SuspendUndo();
                try
                {
                    base.RemoveHyperlink(start, length);

                    // Adjust Selections
                    SelectionStart = start;
                    SelectionLength = length;

                    // Reset Default Values
                    SelectionFontColor = DisplayForeColor;
                    SelectionUnderlined = false;
                }
                finally
                {
                    ResumeUndo();
                }
            }
            finally
            {
                // The end state records the selection, which is now the unlinked range.
                UndoRedo.EndTransaction(Rtf, SelectionStart, SelectionLength);
            }
        }

        #endregion
        #region Add/Remove Hyperlink

        /// <summary>
        /// Applies only link color and underline to the inserted text. It does not call
        /// SetHyperlinkId, so no link id is stored.
        /// </summary>
        public void AddHyperLink(string text)
        {
            UndoRedo.StartTransaction(PlainRichTextUndoRedoActions.AddHyperLink, Rtf);

            try
            {
                // Replaces the selection, then selects the inserted text so link color and
                // underline apply to it.
                int start = SelectionStart;
                SelectedText = text;
                // For example, with the caret at 5, inserting "abc" moves it to 8, so the range 5
                // to 8 (length 3) is selected.
                int end = SelectionStart;
                SelectionStart = start;
                SelectionLength = end - start;

                // Set the Hyperlink...
                SelectionFontColor = HyperLinkColor;
                SelectionUnderlined = true;
            }
            finally
            {
                UndoRedo.EndTransaction(Rtf, SelectionStart, SelectionLength);
            }
        }

        /// <summary>
        /// A link color of Color.Empty keeps the current HyperLinkColor. Otherwise the new color
        /// becomes the color for all later links too.
        /// </summary>
        public override void SetHyperlink(
            int id,
            string originaltext, string text,
            int start, ref int length,
            Color linkcolor)
        {
            UndoRedo.StartHyperlinkTransaction(id, SelectionStart, SelectionLength, Rtf);

            try
            {
                if (linkcolor != Color.Empty)
                    HyperLinkColor = linkcolor;

                base.SetHyperlink(id, originaltext, text, start, ref length, HyperLinkColor);
                // length is passed by ref to the base call, so the formatting uses whatever value
                // that call leaves in it.
                SetHyperlinkFormatting(start, length, HyperLinkColor);
                RemoveDefaultHyperlinkFormatting();
            }
            finally
            {
                UndoRedo.EndTransaction(Rtf, SelectionStart, SelectionLength);
            }
        }

        /// <summary>
        /// This changes the selection to the link range, and the selection stays there after the
        /// call.
        /// </summary>
        private void SetHyperlinkFormatting(int start, int length, Color linkcolor)
        {
            // Apply New Colors
            if (linkcolor != Color.Empty)
                HyperLinkColor = linkcolor;

            SelectionStart = start;
            SelectionLength = length;
            SelectionFontColor = HyperLinkColor;
            SelectionUnderlined = true;
        }
        #endregion

        #region Add/Edit/Remove Hyperlink Context Menu Code
        public bool CursorInHyperlink
        {
            get { return SelectedHyperlink() != null; }
        }

        /// <summary>
        /// Returns the first link whose range holds the caret, counting both ends. For a link at 10
        /// with length 4, caret positions 10 to 14 match, and 14 is just past the last character.
        /// </summary>
        HyperlinkFormat SelectedHyperlink()
        {
            HyperlinkFormatTable hyperlinks = GetHyperlinks();

            foreach (HyperlinkFormat link in hyperlinks)
            {
                if (SelectionStart >= link.Start && SelectionStart <= link.Start + link.Length)
                    return link;
            }

            return null;
        }
        #endregion

        #region Hyperlink Events Code


        protected void AddHyperLink_Click(object sender, EventArgs e)
        {
            if (OnAddHyperLink != null)
                OnAddHyperLink(sender, e);
        }

        protected void EditHyperLink_Click(object sender, EventArgs e)
        {
            // The handler receives the matching HyperlinkFormat, or null, as the sender instead of
            // the menu item that was clicked.
            if (OnEditHyperLink != null)
                OnEditHyperLink(SelectedHyperlink(), e);
        }

        protected void OpenHyperLink_Click(object sender, EventArgs e)
        {
            // Open, copy and remove handlers receive SelectedHyperlinkId as the sender.
            if (OnOpenHyperLink != null)
                OnOpenHyperLink(SelectedHyperlinkId, e);
        }

        protected void CopyHyperLink_Click(object sender, EventArgs e)
        {
            if (OnCopyHyperLink != null)
                OnCopyHyperLink(SelectedHyperlinkId, e);
        }

        protected void RemoveHyperLink_Click(object sender, EventArgs e)
        {
            if (OnRemoveHyperLink != null)
                OnRemoveHyperLink(SelectedHyperlinkId, e);
        }
        #endregion

        #region Helper Classes
        /// <summary>
        /// Holds the original character and paragraph format behind one stamp. Entries made by
        /// ConvertRtfToPlain have Hyperlink false, while entries from SetHyperlinkId have it true.
        /// </summary>
        internal class LCIDEntry
        {
            public int CharIndex
            {
                get { return _charIndex; }
            }

            public CHARFORMAT CharFormat
            {
                get { return _charFormat; }
            }

            public PARAFORMAT2 ParaFormat
            {
                get { return _paraFormat; }
            }

            public bool Hyperlink
            {
                get { return _hyperlink; }
            }

            public LCIDEntry(int charIndex, CHARFORMAT charFormat, PARAFORMAT2 paraFormat)
            {
                _charIndex = charIndex;
                _charFormat = charFormat;
                _paraFormat = paraFormat;
                _hyperlink = false;
            }

            /// <summary>
            /// Chains to the three-argument constructor, then replaces the Hyperlink flag that it
            /// cleared.
            /// </summary>
            public LCIDEntry(int charIndex, CHARFORMAT charFormat, PARAFORMAT2 paraFormat, bool hyperLink)
                : this(charIndex, charFormat, paraFormat)
            {
                _hyperlink = hyperLink;
            }

            private int _charIndex;
            private CHARFORMAT _charFormat;
            private PARAFORMAT2 _paraFormat;
            private bool _hyperlink;
        }
        #endregion
    }
}
