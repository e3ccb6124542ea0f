/*
 * Runs an interactive modal spell check over one block or over every block of a document, feeding
 * each block's plain text to the SSCE engine and stopping at each flagged word. The static
 * SpellCheck methods create the dialog, record it in a static field so EndSpellCheck can close it,
 * and show it modally. On Load, CheckDocument loads the first block and Check loops
 * CheckCurrentBlock until a word needs the user or the last block finishes. Button handlers
 * change, ignore, add or auto-correct the flagged word, update the shared text, startpos and
 * checkrange state, then call Check to resume. Typing in the context pane starts an editing mode
 * that Change commits and Ignore Once or Escape undoes.
 */
#region Using Directives

using System;
using Zaldaren.Windows.Cpp;
using System.Runtime.InteropServices;
using System.Text;
using Zaldaren.Model.Text;
using Zaldaren.Text;
using Zaldaren.Text.Forms;
using ICSharpCode.SharpZipLib.Zip;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Zaldaren.Runtime.InteropServices;
using System.Collections.Generic;
using Zaldaren;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Drawing;

#endregion

namespace Zaldaren.Windows.Forms.Spelling;

#region SpellingDialog

public sealed class SpellingDialog : BaseDialogForm {
    #region Class Data

    /// <summary>
    /// Result codes compared with the value SSCE_CheckString returns. Capitalization, MixedCase and
    /// MixedDigits are odd, so the bit test against ResultMisspelled in CheckCurrentBlock also
    /// passes for them (9 &amp; 1 = 1). ConditionalChange and DoubledWord fail that test (4 &amp; 1
    /// = 0, 128 &amp; 1 = 0).
    /// </summary>
    private const short ResultMisspelled = 1;
    private const short ResultAutoChange = 2;
    private const short ResultConditionalChange = 4;
    private const short ResultCapitalization = 9;
    private const short ResultMixedCase = 17;
    private const short ResultMixedDigits = 33;
    private const short ResultEndOfBlock = 64;
    private const short ResultDoubledWord = 128;
    /// <summary>
    /// Action codes passed to SSCE_AddToLex: Ignore All and Add pass the ignore code, and Change
    /// All passes the auto-change code together with the replacement.
    /// </summary>
    private const short LexIgnoreAction = 105;
    private const short LexAutoChangeAction = 65;

    /// <summary>
    /// Gets a block's GUID when that block reaches its end, and is cleared at the start of every
    /// CheckCurrentBlock call. The link handler reads it to drop finished blocks before a recheck.
    /// </summary>
    private Hashtable checkedItems;
    private MetroButton buttonOptions;
    private readonly System.ComponentModel.IContainer components;
    private readonly SpellChecker spellchecker;
    /// <summary>
    /// Non-null only in document mode; the Block property uses it to choose between
    /// blocks[blockindex] and the single block field.
    /// </summary>
    private IDocument document;
    private BlockCollection blocks;
    private int blockindex;
    private IBlock block;
    /// <summary>
    /// Range read from the block by CheckBlock before checking starts, and handed back to
    /// Block.SetRange in Dispose.
    /// </summary>
    private int blockstart;
    private int blockend;
    private MetroLabel labelFoundAt;
    private MetroLinkLabel linkLabel;
    private Panel panelSpelling;
    private MetroButton buttonChangeAll;
    private MetroButton buttonChange;
    private MetroButton buttonAutoCorrect;
    private MetroButton buttonAdd;
    private MetroButton buttonIgnoreAll;
    private MetroButton buttonIgnoreOnce;
    private MetroListBox listBoxSuggestions;
    private MetroLabel labelSuggestions;
    private MetroLabel labelNotInDictionary;
    private Panel panelContext;
    private PlainSpellCheckedTextPane textPane;
    private Panel panelLink;
    private PanelEx panelError;
    private MetroLabel labelError;
    /// <summary>
    /// Set only while a SpellCheck call is showing the dialog, so EndSpellCheck can close it from
    /// outside.
    /// </summary>
    private static SpellingDialog instance;
    /// <summary>
    /// Set by Replace and by a committed edit. When set, Block.Changed is called once at end of
    /// block or on close.
    /// </summary>
    private bool blockdirty;
    /// <summary>
    /// Offset in text where the next SSCE_CheckString call begins; the engine moves it forward to
    /// the flagged word.
    /// </summary>
    private int startpos;
    private bool editing;
    /// <summary>
    /// Span of the currently flagged word in text, used by Replace and HighlightWord.
    /// </summary>
    private CHARRANGE checkrange;
    /// <summary>
    /// Lowest selection start seen since editing began; Change resumes checking from here after an
    /// edit is committed.
    /// </summary>
    private int lastcharindex;
    /// <summary>
    /// Plain text of the current block as read back from the pane, so engine offsets match pane
    /// character positions.
    /// </summary>
    private string text = string.Empty;
    private bool showcontext = true;
    private string word = string.Empty;
    /// <summary>
    /// Words added through Ignore All or Add; on close, blocks containing any of them are marked
    /// changed.
    /// </summary>
    private readonly List<string> addedtolex = new List<string>();

    #endregion

    #region Constructors & Destructors

    private SpellingDialog() {
        InitializeComponent();
        linkLabel.VisitedLinkColor = ZaldarenColors.LinkColor;

    }

    /// <summary>
    /// In design mode the spellchecker field stays unset.
    /// </summary>
    private SpellingDialog(SpellChecker spellChecker)
        : this() {
        if (!Zaldaren.Configuration.IDE.DesignMode) {
            spellchecker = spellChecker;
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns true only if the dialog ends with DialogResult.OK, which CheckCurrentBlock sets when
    /// the block is fully checked. The finally clause clears instance even if ShowDialog throws.
    /// </summary>
    public static bool SpellCheck(SpellChecker spellChecker, IBlock block) {
        using var dlg = new SpellingDialog(spellChecker);
        try {
            instance = dlg;
            dlg.block = block;
            return dlg.ShowDialog(ActiveForm) == DialogResult.OK;
        } finally {
            instance = null;
        }
    }

    /// <summary>
    /// A document with no blocks counts as checked and returns true without showing the dialog.
    /// </summary>
    public static bool SpellCheck(SpellChecker spellChecker, IDocument document) {
        using var dlg = new SpellingDialog(spellChecker);
        try {
            instance = dlg;
            dlg.document = document;
            dlg.blocks = document.Blocks;
            if (dlg.blocks.Count == 0) {
                return true;
            }
            return dlg.ShowDialog(ActiveForm) == DialogResult.OK;
        } finally {
            instance = null;
        }
    }

    public static void EndSpellCheck() {
        if (instance != null) {
            instance.Close();
        }
    }

    protected override void OnLoad(EventArgs e) {
        base.OnLoad(e);
        Icon = ZaldarenApplication.Icon;
    }

    /// <summary>
    /// Reports pending edits to the current block before closing, then flags blocks that contain
    /// newly added lexicon words.
    /// </summary>
    protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
        if (blockdirty && Block != null) {
            Block.Changed();
            blockdirty = false;
        }
        CheckAddedWords();
        base.OnClosing(e);
    }

    protected override void Dispose(bool disposing) {
        if (disposing) {
            if (components != null) {
                components.Dispose();
            }
        }
        // Restores the block range saved by CheckBlock. It is skipped in document mode when there
        // are no blocks, because Block would have nothing to index.
        if (document == null || blocks.Count > 0) {
            Block.SetRange(blockstart, blockend);
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// This method is required for Windows Forms designer support.
    /// Do not change the method contents inside the source code editor. The Forms designer might
    /// not be able to load this method if it was changed manually.
    /// </summary>
    private void InitializeComponent() {
        var resources =
            new System.ComponentModel.ComponentResourceManager(typeof(SpellingDialog));
        buttonOptions = new MetroButton();
        panelLink = new Panel();
        linkLabel = new MetroLinkLabel();
        labelFoundAt = new MetroLabel();
        panelSpelling = new Panel();
        panelContext = new Panel();
        textPane = new PlainSpellCheckedTextPane();
        buttonChangeAll = new MetroButton();
        buttonChange = new MetroButton();
        buttonAutoCorrect = new MetroButton();
        buttonAdd = new MetroButton();
        buttonIgnoreAll = new MetroButton();
        buttonIgnoreOnce = new MetroButton();
        listBoxSuggestions = new MetroListBox();
        labelSuggestions = new MetroLabel();
        labelNotInDictionary = new MetroLabel();
        panelError = new PanelEx();
        labelError = new MetroLabel();
        bottomPanel.SuspendLayout();
        panelLink.SuspendLayout();
        panelSpelling.SuspendLayout();
        panelContext.SuspendLayout();
        panelError.SuspendLayout();
        SuspendLayout();
        // 
        // bottomPanel
        // 
        resources.ApplyResources(bottomPanel, "bottomPanel");
        bottomPanel.Controls.Add(buttonOptions);
        bottomPanel.Controls.SetChildIndex(this.learnMoreLabel, 0);
        bottomPanel.Controls.SetChildIndex(this.cancelButton, 0);
        bottomPanel.Controls.SetChildIndex(this.okButton, 0);
        bottomPanel.Controls.SetChildIndex(buttonOptions, 0);
        // 
        // cancelButton
        // 
        resources.ApplyResources(cancelButton, "cancelButton");
        // 
        // okButton
        // 
        resources.ApplyResources(okButton, "okButton");
        okButton.DialogResult = DialogResult.None;
        okButton.Click += okButton_Click;
        // 
        // learnMoreLabel
        // 
        resources.ApplyResources(learnMoreLabel, "learnMoreLabel");
        // 
        // buttonOptions
        // 
        resources.ApplyResources(buttonOptions, "buttonOptions");
        buttonOptions.Name = "buttonOptions";
        buttonOptions.Click += buttonOptions_Click;
        // 
        // panelLink
        // 
        resources.ApplyResources(panelLink, "panelLink");
        panelLink.BackColor = Color.Transparent;
        panelLink.Controls.Add(linkLabel);
        panelLink.Controls.Add(labelFoundAt);
        panelLink.Name = "panelLink";
        // 
        // linkLabel
        // 
        resources.ApplyResources(linkLabel, "linkLabel");
        linkLabel.LabelType = MetroLinkLabelType.LearnMore;
        linkLabel.Name = "linkLabel";
        linkLabel.TabStop = true;
        linkLabel.LinkClicked += linkLabel_LinkClicked;
        // 
        // labelFoundAt
        // 
        resources.ApplyResources(labelFoundAt, "labelFoundAt");
        labelFoundAt.Name = "labelFoundAt";
        // 
        // panelSpelling
        // 
        resources.ApplyResources(panelSpelling, "panelSpelling");
        panelSpelling.BackColor = Color.Transparent;
        panelSpelling.Controls.Add(panelContext);
        panelSpelling.Controls.Add(buttonChangeAll);
        panelSpelling.Controls.Add(buttonChange);
        panelSpelling.Controls.Add(buttonAutoCorrect);
        panelSpelling.Controls.Add(buttonAdd);
        panelSpelling.Controls.Add(buttonIgnoreAll);
        panelSpelling.Controls.Add(buttonIgnoreOnce);
        panelSpelling.Controls.Add(listBoxSuggestions);
        panelSpelling.Controls.Add(labelSuggestions);
        panelSpelling.Controls.Add(labelNotInDictionary);
        panelSpelling.Name = "panelSpelling";
        // 
        // panelContext
        // 
        resources.ApplyResources(panelContext, "panelContext");
        panelContext.BackColor = Color.FromArgb(210, 210, 210);
        panelContext.Controls.Add(textPane);
        panelContext.Name = "panelContext";
        // 
        // textPane
        // 
        resources.ApplyResources(textPane, "textPane");
        textPane.AllowScroll = true;
        textPane.Autofit = TextAutofit.None;
        textPane.BackColor = Color.White;
        textPane.DefaultText = "";
        textPane.DisplayForeColor = Color.Black;
        textPane.MinimumLayoutBounds = new Rectangle(0, 0, 0, 0);
        textPane.Name = "textPane";
        textPane.TextChanged += textPane_TextChanged;
        textPane.KeyDown += textPane_KeyDown;
        // 
        // buttonChangeAll
        // 
        resources.ApplyResources(buttonChangeAll, "buttonChangeAll");
        buttonChangeAll.Name = "buttonChangeAll";
        buttonChangeAll.Click += buttonChangeAll_Click;
        // 
        // buttonChange
        // 
        resources.ApplyResources(buttonChange, "buttonChange");
        buttonChange.Name = "buttonChange";
        buttonChange.Click += buttonChange_Click;
        // 
        // buttonAutoCorrect
        // 
        resources.ApplyResources(buttonAutoCorrect, "buttonAutoCorrect");
        buttonAutoCorrect.Name = "buttonAutoCorrect";
        buttonAutoCorrect.WordWrap = true;
        buttonAutoCorrect.Click += buttonAutoCorrect_Click;
        // 
        // buttonAdd
        // 
        resources.ApplyResources(buttonAdd, "buttonAdd");
        buttonAdd.Name = "buttonAdd";
        buttonAdd.WordWrap = true;
        buttonAdd.Click += buttonAdd_Click;
        // 
        // buttonIgnoreAll
        // 
        resources.ApplyResources(buttonIgnoreAll, "buttonIgnoreAll");
        buttonIgnoreAll.Name = "buttonIgnoreAll";
        buttonIgnoreAll.Click += buttonIgnoreAll_Click;
        // 
        // buttonIgnoreOnce
        // 
        resources.ApplyResources(buttonIgnoreOnce, "buttonIgnoreOnce");
        buttonIgnoreOnce.Name = "buttonIgnoreOnce";
        buttonIgnoreOnce.Click += buttonIgnoreOnce_Click;
        // 
        // listBoxSuggestions
        // 
        resources.ApplyResources(listBoxSuggestions, "listBoxSuggestions");
        listBoxSuggestions.Name = "listBoxSuggestions";
        listBoxSuggestions.DoubleClick += buttonChange_Click;
        // 
        // labelSuggestions
        // 
        resources.ApplyResources(labelSuggestions, "labelSuggestions");
        labelSuggestions.Name = "labelSuggestions";
        // 
        // labelNotInDictionary
        // 
        resources.ApplyResources(labelNotInDictionary, "labelNotInDictionary");
        labelNotInDictionary.Name = "labelNotInDictionary";
        // 
        // panelError
        // 
        resources.ApplyResources(panelError, "panelError");
        panelError.BackColor = Color.Transparent;
        panelError.Controls.Add(labelError);
        panelError.Name = "panelError";
        // 
        // labelError
        // 
        resources.ApplyResources(labelError, "labelError");
        labelError.Name = "labelError";
        // 
        // SpellingDialog
        // 
        AcceptButton = null;
        resources.ApplyResources(this, "$this");
        Controls.Add(panelSpelling);
        Controls.Add(panelLink);
        Controls.Add(panelError);
        Name = "SpellingDialog";
        Activated += SpellingDialog_Activated;
        Closing += SpellingDialog_Closing;
        Load += SpellingDialog_Load;
        Controls.SetChildIndex(panelError, 0);
        Controls.SetChildIndex(bottomPanel, 0);
        Controls.SetChildIndex(panelLink, 0);
        Controls.SetChildIndex(panelSpelling, 0);
        bottomPanel.ResumeLayout(false);
        panelLink.ResumeLayout(false);
        panelLink.PerformLayout();
        panelSpelling.ResumeLayout(false);
        panelSpelling.PerformLayout();
        panelContext.ResumeLayout(false);
        panelError.ResumeLayout(false);
        ResumeLayout(false);

    }

    /// <summary>
    /// Marks checkrange as the pane's focused range and selects it, so the user sees the flagged
    /// word.
    /// </summary>
    private void HighlightWord() {
        textPane.FocusedRange = new Zaldaren.Text.Range(checkrange.cpMin, checkrange.cpMax);
        textPane.Select(checkrange.cpMin, checkrange.Length);
    }

    private void buttonOptions_Click(object sender, EventArgs e) {
        // Checking resumes from startpos only when the options dialog reports a change; the title
        // is refreshed too, since it shows the language.
        if (spellchecker.ShowOptions()) {
            UpdateTitle();
            Check();
        }
    }

    private void UpdateTitle() {
        if (Zaldaren.Configuration.IDE.DesignMode) {
            return;
        }
        Text = string.Format(System.Globalization.CultureInfo.CurrentCulture,
            Properties.Resources.SpellingColonLanguageX, SpellChecker.Language);
    }

    private IBlock Block {
        get {
            if (document != null) {
                return blocks[blockindex];
            } else {
                return block;
            }
        }
    }

    /// <summary>
    /// Prepares the current block: notifies it that checking starts, saves its range, loads its
    /// content into the pane and resets startpos to 0.
    /// </summary>
    private void CheckBlock() {
        Block.Starting();
        showcontext = true;
        blockdirty = false;
        Block.GetRange(ref blockstart, ref blockend);
        text = Block.TextToSpellCheck;
        // Content is loaded as RTF or pane state, then the plain text is read back so engine
        // offsets refer to the same characters the pane shows.
        textPane.LoadRtfOrState(text);
        text = textPane.Text;
        if (Block.ShowLink && !string.IsNullOrEmpty(Block.Link)) {
            string link = Block.Link;
            link = link.Replace(Environment.NewLine, " ");
            linkLabel.Text = FixLinkText(link);
            panelLink.Visible = true;
        } else {
            panelLink.Visible = false;
        }
        startpos = 0;
    }

    /// <summary>
    /// Shortens the link text to the label width minus 30 pixels. It calls DrawText with
    /// DT_MODIFYSTRING and ellipsis flags, which write the shortened string back into the buffer;
    /// the 4 extra characters of capacity leave room for that.
    /// </summary>
    private string FixLinkText(string s) {

        string ret = s.Replace("\n", " ");
        char last = ret[ret.Length - 1];
        Rectangle r = linkLabel.DisplayRectangle;
        r.Width -= 30;
        using (var tmp = new Bitmap(1, 1)) {
            using (Graphics g = Graphics.FromImage(tmp)) {
                var sb = new StringBuilder(ret, ret.Length + 4);
                gdi32.DrawText(g, sb, linkLabel.Font, Color.Black, r, DrawTextFlags.DT_NOFULLWIDTHCHARBREAK | DrawTextFlags.DT_WORD_ELLIPSIS | DrawTextFlags.DT_MODIFYSTRING | DrawTextFlags.DT_END_ELLIPSIS | DrawTextFlags.DT_NOPREFIX | DrawTextFlags.DT_SINGLELINE);
                ret = sb.ToString();
                // The modified buffer can hold a NUL terminator followed by leftover characters,
                // so the text is cut at the first NUL.
                int idx = ret.IndexOf('\0');
                if (idx > -1) {
                    ret = ret.Substring(0, idx);
                }
                bool isclosing;
                // A closing quote or apostrophe at the end of the original text is appended again.
                // For example, a long quoted title ending in " keeps its closing " after the
                // ellipsis.
                if (last == '"' || last == '\'') {
                    isclosing = true;
                } else {
                    isclosing = false;
                }
                if (isclosing) {
                    ret += last.ToString();
                }
                return ret;
            }
        }



    }

    private void SpellingDialog_Load(object sender, EventArgs e) {
        CheckDocument();
    }

    /// <summary>
    /// Clears undo after the first check, so initial loading and auto changes cannot be undone from
    /// the pane. OK stays disabled until set otherwise.
    /// </summary>
    private void CheckDocument() {
        if (Zaldaren.Configuration.IDE.DesignMode) {
            return;
        }
        UpdateTitle();
        CheckBlock();
        Check();
        textPane.ClearUndo();
        okButton.Enabled = false;
    }

    /// <summary>
    /// CheckCurrentBlock returns true only after it moves to the next document block, which then
    /// has to be loaded before checking continues.
    /// </summary>
    private void Check() {
        while (CheckCurrentBlock()) {
            CheckBlock();
        }
        textPane.Invalidate();
        textPane.Select();
    }

    /// <summary>
    /// Scans text from startpos and applies auto changes silently. It returns true when a non-final
    /// document block is finished, and false when it stops at a word for the user or when the last
    /// block finishes.
    /// </summary>
    private bool CheckCurrentBlock() {
        editing = false;
        // Both buffers hold 81 characters, and that size is passed to the engine with each one.
        var suggestion = new StringBuilder(81);
        var origword = new StringBuilder(81);
        short retval = 0;
        int wordstart = 0;
        int wordend = -1;
        if (checkedItems == null) {
            checkedItems = new Hashtable();
        } else {
            checkedItems.Clear();
        }
        do {
            // The engine moves startpos to the flagged word. The length of suggestion gives the
            // word's end, and origword carries the replacement used for auto changes.
            retval = SSCE.SSCE_CheckString(SpellChecker.SID, text, ref startpos, suggestion, 81, origword, 81);
            wordstart = startpos;
            wordend = startpos + suggestion.Length;
            checkrange.cpMin = wordstart;
            checkrange.cpMax = wordend;
            bool endmoved = false;
            if (retval != ResultEndOfBlock) {
                Block.SetRange(wordstart, wordend);
                textPane.Select(wordstart, wordend - wordstart);
                // If the pane could not place the selection at wordstart, the span is skipped.
                // startpos moves past it, and retval is forced to ResultAutoChange so the loop
                // continues.
                endmoved = textPane.Document.Selection.Start != wordstart;
            }
            if (retval != ResultEndOfBlock && endmoved) {
                startpos += suggestion.Length;
                retval = ResultAutoChange;
                continue;
            } else {
                if (retval != ResultEndOfBlock) {
                    textPane.Select(wordend, 0);
                }
                // When AutoCorrect is off, an auto-change result is shown to the user as a
                // misspelling instead of being applied.
                if (retval == ResultAutoChange && !SpellChecker.AutoCorrect) {
                    retval = ResultMisspelled;
                }
                if (retval == ResultAutoChange) {
                    // startpos advances by the replacement length. For example, a 4-character
                    // replacement at offset 10 resumes scanning at 14.
                    Replace(origword.ToString());
                    startpos += origword.Length;
                }
            }
        } while (retval == ResultAutoChange);
        if (retval == ResultEndOfBlock) {
            if (blockdirty) {
                Block.Changed();
                blockdirty = false;
            }
            Block.Completed();
            checkedItems.Add(Block.BlockGuid, Block.BlockGuid);
            // The last block, or the single block, ends the dialog with OK. Otherwise blockindex
            // advances and Check loads the next block.
            if (document == null || blockindex == blocks.Count - 1) {
                DialogResult = DialogResult.OK;
            } else {
                blockindex++;
                return true;
            }
        } else {
            // Default labels for a misspelling, overridden below for each other result code.
            var andchange = Properties.Resources.AndChange;
            var notindict = Properties.Resources.NotInDictionaryColon;
            var notindictreason = Properties.Resources.WordNotInDictionaries;
            if (retval == ResultCapitalization) {
                notindict = Properties.Resources.CapitalizationColon;
                notindictreason = Properties.Resources.CapitalizatedInDict;
            } else if (retval == ResultMixedCase) {
                notindict = Properties.Resources.MixedCaseColon;
                notindictreason = Properties.Resources.MixedCaseDict;
            } else if (retval == ResultMixedDigits) {
                notindict = Properties.Resources.MixedDigitsColon;
                notindictreason = Properties.Resources.MixedDigitsDict;
            } else if (retval == ResultConditionalChange) {
                notindict = Properties.Resources.ConsiderChangingColon;
                notindictreason = Properties.Resources.ConsiderChangingDict;
            } else if (retval == ResultDoubledWord) {
                notindict = Properties.Resources.RepeatedWordColon;
                notindictreason = Properties.Resources.RepeatedWordDict;
                andchange = Properties.Resources.AndDelete;
            }
            labelNotInDictionary.Text = notindict;
            labelError.Text = notindictreason;
            word = suggestion.ToString();
            listBoxSuggestions.BeginUpdate();
            bool hassuggestions = false;
            try {
                listBoxSuggestions.Items.Clear();
                if ((retval & ResultMisspelled) != 0) {
                    foreach (string s in SpellChecker.Suggest(word, 20)) {
                        if (s.Trim().Length > 0) {
                            listBoxSuggestions.Items.Add(s);
                        }
                    }
                } else if (retval == ResultConditionalChange) {
                    // A conditional change offers only the engine's replacement.
                    _ = listBoxSuggestions.Items.Add(origword.ToString());
                }
                listBoxSuggestions.Enabled = listBoxSuggestions.Items.Count > 0;
                if (listBoxSuggestions.Items.Count > 0) {
                    listBoxSuggestions.SelectedIndex = 0;
                } else {
                    // The placeholder is added after Enabled was set to false, so it does not
                    // count as a suggestion for hassuggestions.
                    if ((retval & (ResultMisspelled | ResultConditionalChange)) != 0) {
                        _ = listBoxSuggestions.Items.Add(Properties.Resources.NoSpellingSuggestions);
                    }
                }
            } finally {
                listBoxSuggestions.EndUpdate();
            }
            hassuggestions = listBoxSuggestions.Enabled;
            buttonIgnoreOnce.Enabled = true;
            buttonIgnoreOnce.Text = Properties.Resources.AndIgnoreOnce;
            buttonIgnoreAll.Enabled = retval != ResultDoubledWord;
            buttonAdd.Enabled = retval != ResultDoubledWord;
            // A doubled word has no list entries, so Suggestion returns empty and Change calls
            // Replace(string.Empty), which deletes the word.
            buttonChange.Enabled = hassuggestions || retval == ResultDoubledWord;
            buttonChange.Text = andchange;
            buttonChangeAll.Enabled = hassuggestions && retval != ResultDoubledWord;
            buttonAutoCorrect.Enabled = hassuggestions && retval != ResultDoubledWord;
            buttonOptions.Enabled = true;
            labelSuggestions.Enabled = true;
            // The block is asked to show its context only at the first word flagged in it.
            if (showcontext) {
                Block.ShowContext();
                showcontext = false;
            }
            HighlightWord();
        }
        return false;
    }

    /// <summary>
    /// Document mode only, since blocks is null for a single block. Each block is turned into plain
    /// text through a temporary pane and marked changed if it contains any added word.
    /// </summary>
    private void CheckAddedWords() {
        if (blocks != null) {
            if (blocks.Count > 0) {
                using var ptp = new PlainTextPane();
                foreach (IBlock block in blocks) {
                    string text = block.TextToSpellCheck;
                    ptp.LoadRtfOrState(text);
                    text = ptp.Text;
                    if (addedtolex.Select(str => str.Trim()).Any(s => text.Contains(s, StringComparison.InvariantCulture))) {
                        block.Changed();
                    }
                }
            }
        }
    }

    private void SpellingDialog_Activated(object sender, EventArgs e) {
    }

    private void buttonIgnoreOnce_Click(object sender, EventArgs e) {
        IgnoreOnce();
    }

    /// <summary>
    /// While editing, every named undo action is undone back to where editing began, and checking
    /// restarts from the same startpos. Otherwise the flagged word is skipped by advancing past it.
    /// </summary>
    private void IgnoreOnce() {
        if (editing) {
            while (textPane.CanUndo && textPane.UndoActionName.Trim().Length > 0) {
                textPane.Undo();
            }
            text = textPane.Text;
            text = text.Replace("\r\n", " ");
            Check();
            editing = false;
        } else {
            startpos += word.Length;
            Check();
        }
    }

    private void buttonIgnoreAll_Click(object sender, EventArgs e) {
        // Adds the word with the ignore action to the lexicon found by an empty name. Check then
        // resumes at startpos, where the engine now passes the word.
        short lexid = SSCE.SSCE_GetLexId(string.Empty);
        if (lexid >= 0) {
            SSCE.SSCE_AddToLex(SpellChecker.SID, lexid, word, LexIgnoreAction, string.Empty);
            SpellChecker.DirtyLexicon();
            addedtolex.Add(word);
        }
        Check();
    }

    private void buttonAdd_Click(object sender, EventArgs e) {
        // Same as Ignore All, but the word goes to the default lexicon.
        short lexid = SSCE.SSCE_GetLexId(SpellChecker.DefaultLexicon);
        if (lexid >= 0) {
            SSCE.SSCE_AddToLex(SpellChecker.SID, lexid, word, LexIgnoreAction, string.Empty);
            SpellChecker.DirtyLexicon();
            addedtolex.Add(word);
        }
        Check();
    }

    private string Suggestion() {
        if (listBoxSuggestions.SelectedItem == null) {
            return string.Empty;
        }
        return listBoxSuggestions.SelectedItem as string;
    }

    /// <summary>
    /// Block.Replace works on the range last set by SetRange in the check loops. The pane is
    /// updated at checkrange, and text is re-read so later offsets follow the new length.
    /// </summary>
    private void Replace(string word) {
        Block.Replace(word);
        blockdirty = true;
        textPane.Select(checkrange.cpMin, checkrange.Length);
        textPane.Document.Selection.Text = word;
        text = textPane.Document.Text;
        text = text.Replace("\r\n", " ");
    }

    /// <summary>
    /// In editing mode the pane state is stored back into the block, and checking resumes from
    /// lastcharindex, the earliest point the edit touched. Otherwise the selected suggestion
    /// replaces the word, or an empty suggestion deletes it.
    /// </summary>
    private void buttonChange_Click(object sender, EventArgs e) {
        if (editing) {
            editing = false;
            Block.TextToSpellCheck = textPane.Document.State;
            text = textPane.Text;
            text = text.Replace("\r\n", " ");
            startpos = lastcharindex;
            blockdirty = true;
        } else {
            string suggestion = Suggestion();
            if (suggestion.Length == 0) {
                Replace(string.Empty);
            } else {
                Replace(suggestion);
            }
        }
        Check();
    }

    /// <summary>
    /// Scans the rest of the block from startpos with a local cursor, applying every auto-change
    /// result without stopping. startpos and checkrange are left as they were, so the following
    /// Check rescans the same region.
    /// </summary>
    private void AutoCorrect() {
        using var waitcursor = new WaitCursor();
        var suggestion = new StringBuilder(81);
        var origword = new StringBuilder(81);
        short retval = 0;
        int wordstart = 0;
        int wordend = -1;
        int curpos = startpos;
        CHARRANGE oldcheckrange = checkrange.Clone();
        do {
            retval = SSCE.SSCE_CheckString(SpellChecker.SID, text, ref curpos, suggestion, 81, origword, 81);
            wordstart = curpos;
            wordend = curpos + suggestion.Length;
            checkrange.cpMin = wordstart;
            checkrange.cpMax = wordend;
            if (retval != ResultEndOfBlock) {
                Block.SetRange(wordstart, wordend);
                textPane.Select(wordstart, wordend - wordstart);
            }
            if (retval == ResultAutoChange) {
                Replace(origword.ToString());
                curpos += origword.Length;
            } else {
                // Any other result is skipped over by its length so the scan keeps moving to end
                // of block.
                curpos += suggestion.Length;
            }
        } while (retval != ResultEndOfBlock);
        checkrange = oldcheckrange;
    }

    /// <summary>
    /// Registers word with the selected suggestion as an auto change, applies it through the rest
    /// of the block, then resumes checking.
    /// </summary>
    private void buttonChangeAll_Click(object sender, EventArgs e) {
        string suggestion = Suggestion();
        short lexid = SSCE.SSCE_GetLexId(string.Empty);
        if (lexid >= 0) {
            SSCE.SSCE_AddToLex(SpellChecker.SID, lexid, word, LexAutoChangeAction, suggestion);
        }
        AutoCorrect();
        Check();
    }

    private void buttonAutoCorrect_Click(object sender, EventArgs e) {
        SpellChecker.AutoCorrectWord(word, Suggestion());
        AutoCorrect();
        Check();
    }

    /// <summary>
    /// Keeps the minimum selection start seen during an edit, and disables OK on any text change.
    /// </summary>
    private void textPane_TextChanged(object sender, EventArgs e) {
        lastcharindex = Math.Min(textPane.Document.Selection.Start, lastcharindex);
        okButton.Enabled = false;
    }

    private void okButton_Click(object sender, EventArgs e) {
        // Undoes every named action, then collapses the selection to its end. OK has
        // DialogResult.None, so this click does not close the dialog.
        while (textPane.CanUndo && textPane.UndoActionName.Trim().Length > 0) {
            textPane.Undo();
        }
        ITextRange range = textPane.Document.Selection;
        textPane.Select(range.Start + range.Length, 0);
    }

    private void SpellingDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
        // Any close without OK, such as Cancel, EndSpellCheck or a link cancel, tells the current
        // block that checking was aborted.
        if (DialogResult != DialogResult.OK) {
            Block.Aborted();
        }
    }

    private void textPane_KeyDown(object sender, KeyEventArgs e) {
        // Navigation keys, F1 and any Control or Alt combination do not start editing.
        if (e.KeyData == Keys.None ||
            e.KeyData == Keys.Left ||
            e.KeyData == Keys.Up ||
            e.KeyData == Keys.Right ||
            e.KeyData == Keys.Down ||
            e.KeyData == Keys.Home ||
            e.KeyData == Keys.End ||
            e.KeyValue == 16 ||
            e.KeyData == Keys.F1 ||
            e.Control || e.Alt) {
            return;
        }
        // Escape while editing undoes the edit like Ignore Once, and no new edit is started.
        if (e.KeyData == Keys.Escape && editing) {
            IgnoreOnce();
            e.Handled = true;
            return;
        }
        // The first editing key records the caret position and clears undo, so a later undo
        // returns exactly here. Buttons that only make sense for the flagged word are disabled,
        // and Change is kept to commit the edit.
        if (!editing) {
            lastcharindex = textPane.Document.Selection.Start;
            textPane.ClearUndo();
            editing = true;
            buttonIgnoreOnce.Text = Properties.Resources.AndUndoEdit;
            buttonIgnoreAll.Enabled = false;
            buttonAdd.Enabled = false;
            buttonChange.Text = Properties.Resources.AndChange;
            buttonChange.Enabled = true;
            buttonChangeAll.Enabled = false;
            buttonAutoCorrect.Enabled = false;
            buttonOptions.Enabled = false;
            labelSuggestions.Enabled = false;
            listBoxSuggestions.Enabled = false;
        }
    }

    private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
        // The block's handler can cancel, which closes the dialog, or ask for a recheck, which
        // reloads the document's blocks and restarts. Exceptions thrown during this are caught and
        // ignored.
        if (Block != null) {
            var eventargs = new SpellingLinkClickedEventArgs(Block);
            try {
                Block.LinkClicked(eventargs);
                if (eventargs.Cancel) {
                    DialogResult = DialogResult.Cancel;
                } else if (eventargs.Recheck) {
                    blocks = document.Blocks;
                    if (blocks != null) {
                        // Walks backwards so removing a block does not shift the indexes still to
                        // be visited.
                        for (int i = blocks.Count - 1; i >= 0; i--) {
                            IBlock block = blocks[i];
                            if (checkedItems.Contains(block.BlockGuid)) {
                                blocks.Remove(block);
                            }
                        }
                        CheckDocument();
                    }
                }
            } catch {
            }
        }
    }

    #endregion
}
#endregion
